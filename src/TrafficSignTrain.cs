using UnityEngine;

/// <summary>
/// A train crossing's signal; MovingGateSwithch turns it red as the barrier goes down and green as
/// it goes up. One light shows at a time.
/// </summary>
public class TrafficSignTrain : MonoBehaviour {

    public GameObject greenLight;
    public GameObject redLight;

    public void TurnGreen()
    {
        greenLight.SetActive(true);
        redLight.SetActive(false);
    }

    public void TurnRed()
    {
        greenLight.SetActive(false);
        redLight.SetActive(true);
    }
}
