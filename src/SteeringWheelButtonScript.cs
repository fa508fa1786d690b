using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// One side of the on-screen steering wheel (SteelWheelObject) for steering mode 0: while it is
/// pressed the bus steers toward turnDirection, -1 for the left side and 1 for the right.
/// </summary>
public class SteeringWheelButtonScript : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public SimpleCarController carController;
    public float turnDirection;

    public void OnPointerDown(PointerEventData eventData)
    {
        carController.rotationRateFromSteeringWheel = turnDirection;
        TurnAni(true);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        carController.rotationRateFromSteeringWheel = 0;
        TurnAni(false);
    }

    void TurnAni(bool isTurn)
    {
        if (turnDirection < 0)
        {
            carController.TurnLeftSteeringWheelAni(isTurn);
        }
        else
        {
            carController.TurnRightSteeringWheelAni(isTurn);
        }
    }
}
