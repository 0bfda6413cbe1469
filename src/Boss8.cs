using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The train's boss: shows the boss HP bar falling with its health, and on death wins the
/// stage (not after a loss) and counts the kill. HideHP takes the bar away.
/// </summary>
public class Boss8 : MonoBehaviour
{
    public static Boss8 Instance;

    Image _HP;
    NPCControl _npc;
    float _health;

    private void Start ()
    {
        Instance = this;
        _npc = GetComponent<NPCControl>();
        _npc.isBoss = true;
        _health = _npc.Health;
        _npc.OnDie += Die;
        _HP = GameGUI.Instance.UI_BossHP;
        _HP.fillAmount = 1;
        _HP.rectTransform.parent.parent.gameObject.SetActive(true);
    }

    private void Update ()
    {
        _HP.fillAmount = _npc.Health / _health;
    }

    void Die (GameObject go)
    {
        if (!StageEnviroment.Lose)
            StageEnviroment.Win = true;
        StageEnviroment.KillBoss = 1;
        HideHP();
    }

    public void HideHP ()
    {
        _HP.rectTransform.parent.parent.gameObject.SetActive(false);
    }

    private void OnDestroy ()
    {
        if (Instance == this)
            Instance = null;
    }
}
