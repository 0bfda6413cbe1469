using UnityEngine;

/// <summary>
/// A gun: when enabled it pumps for TimePumping, then shoots its Bullet prefab along its forward
/// every ShootDelay for TimeForShooting, and ends switched off until OnEnable arms it again.
/// </summary>
public class Turret : MonoBehaviour
{
    public Bullet Bullet;
    public float TimePumping = 1;
    public float TimeForShooting = 1;
    public float ShootDelay = 0.2f;

    [HideInInspector] public TurretState _state;
    float _time;
    float _shootTime;

    public void OnEnable ()
    {
        _state = TurretState.Start;
        _time = 0;
    }

    private void Update ()
    {
        _time += Time.deltaTime;
        switch (_state)
        {
            case TurretState.Start:
                _state = TurretState.Pump;
                _time = 0;
                break;
            case TurretState.Pump:
                if (_time >= TimePumping)
                {
                    _state = TurretState.Shoot;
                    _time = 0;
                    _shootTime = 0;
                }
                break;
            case TurretState.Shoot:
                if (_time >= TimeForShooting)
                {
                    _state = TurretState.End;
                    enabled = false;
                }
                else if (_time >= _shootTime)
                {
                    Instantiate(Bullet, transform.position, transform.rotation);
                    _shootTime += ShootDelay;
                }
                break;
        }
    }
}
