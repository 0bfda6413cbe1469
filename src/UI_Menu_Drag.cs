using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The menu's drag area: DeltaPos is this frame's drag, and a drag that ends past Threshold turns the
/// stage one page, left to the next.
/// </summary>
public class UI_Menu_Drag : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public UI_Menu_Stage Stage;
    public float Threshold = 100;

    internal Vector2 DeltaPos;
    private Vector2 dragged;

    public void OnDrag (PointerEventData eventData)
    {
        DeltaPos += eventData.delta;
        dragged += eventData.delta;
    }

    public void OnEndDrag (PointerEventData eventData)
    {
        if (Mathf.Abs(dragged.x) > Threshold)
            Stage.ScrollState = Mathf.Clamp(Stage.ScrollState - (int)Mathf.Sign(dragged.x), 0, Stage.MaxScrollState);
        dragged = Vector2.zero;
    }

    private void LateUpdate ()
    {
        DeltaPos = Vector2.zero;
    }
}
