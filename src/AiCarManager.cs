/*
 * Dresses each AI car root in QCarAis with a randomly picked body from carLoadingPool and, when
 * revive is enabled, rebuilds destroyed AI cars. Start records each root's spawn position,
 * rotation and waypoint system (only with revive on). It then draws random pool names for each
 * slot until one unused by earlier slots turns up, instantiates that body and parents it under the
 * root. Update looks each frame for a null slot and replaces it from AiCarWholePrefab using the
 * recorded spawn data, with a random body that may repeat another car's.
 */
using UnityEngine;

public class AiCarManager : MonoBehaviour {

    public GameObject[] QCarAis;
    public GameObject[] carLoadingPool;

    [SerializeField]
    string tempChosenBusName = string.Empty;
    [SerializeField]
    string[] tempChosenCars;

    public bool isAllowAiCarRevive;
    /// <summary>
    /// Index of the first null slot found by the latest CheckAiCarMissing call; InstantiateAiCar
    /// reads it.
    /// </summary>
    int missingAiCarOrder;

    public GameObject AiCarWholePrefab;  // Q车+车身一并生成，再生成其他车

    Vector3[] aiCarRevPositions;
    Quaternion[] aiCarRevRotations;
    WayPointSystem[] wayPtSystemRevs;

    [SerializeField]
    bool isAiCarMissing;
    [SerializeField]
    bool isInstantiatingAicar;

    public float maxMotorTorqueFactorForTwoAxleBus = 1.7f;



	// Use this for initialization
	void Start () {
		if (isAllowAiCarRevive)
        {
            aiCarRevPositions = new Vector3[QCarAis.Length];
            aiCarRevRotations = new Quaternion[QCarAis.Length];
            wayPtSystemRevs = new WayPointSystem[QCarAis.Length];

            for (int i = 0; i < QCarAis.Length; i++)
            {
                aiCarRevPositions[i] = QCarAis[i].transform.position;
                aiCarRevRotations[i] = QCarAis[i].transform.rotation;
                wayPtSystemRevs[i] = QCarAis[i].GetComponent<CarControllerAi>().wayPtSystem;
            }
        }

        // Created before the picking loop, so CheckChosenCar sees null for slots not yet filled,
        // and null matches no pool name.
        tempChosenCars = new string[QCarAis.Length];

        for (int i = 0; i < QCarAis.Length; i++)
        {
            // 车身名要随机出现
            string carName = carLoadingPool[Random.Range(0, carLoadingPool.Length)].name;
            while (!CheckChosenCar(carName))
            {
                carName = carLoadingPool[Random.Range(0, carLoadingPool.Length)].name;
            }
            foreach (GameObject go in carLoadingPool)
            {
                if (go.name == carName)
                {
                    GameObject child = Instantiate(go);//   可以实例化任意车
                    child.transform.position = QCarAis[i].transform.position;
                    child.transform.localRotation = QCarAis[i].transform.rotation;
                    child.transform.parent = QCarAis[i].transform;
                    // The body's second child goes on the Player layer, so each pool prefab needs
                    // at least two children.
                    child.transform.GetChild(1).gameObject.layer = LayerMask.NameToLayer("Player");

                    tempChosenCars[i] = carName;
                    break;
                }

            }

        }

    }

    /// <summary>
    /// Returns false when busName was already picked for an earlier slot, true otherwise.
    /// </summary>
    bool CheckChosenCar(string busName)
    {
        foreach (string checkname in tempChosenCars)
        {
            if (checkname == busName)
            {
                return false;
            }
        }
        return true;
    }

    private void Update()
    {

        if (isAllowAiCarRevive)
        {
            isAiCarMissing =  CheckAiCarMissing();
            // InstantiateAiCar runs synchronously and clears the flag before returning. Because
            // CheckAiCarMissing stops at the first null slot, at most one car is rebuilt per
            // frame.
            if (CheckAiCarMissing() && !isInstantiatingAicar)
            {
                isInstantiatingAicar = true;
                InstantiateAiCar();
            }
        }
    }


    bool CheckAiCarMissing()
    {
        for (int i = 0; i < QCarAis.Length; i++)
        {
            if (QCarAis[i] == null)
            {
                missingAiCarOrder = i;
                return true;
            }
        }
        return false;
    }
    void InstantiateAiCar()
    {
        // The replacement takes the pose and waypoint system recorded in Start, not where the
        // destroyed car was.
        QCarAis[missingAiCarOrder] = Instantiate(AiCarWholePrefab);
        QCarAis[missingAiCarOrder].transform.position = aiCarRevPositions[missingAiCarOrder];
        QCarAis[missingAiCarOrder].transform.localRotation = aiCarRevRotations[missingAiCarOrder];
        QCarAis[missingAiCarOrder].GetComponent<CarControllerAi>().wayPtSystem = wayPtSystemRevs[missingAiCarOrder];

        // 车身名要随机出现
        string carName = carLoadingPool[Random.Range(0, carLoadingPool.Length)].name;
        foreach (GameObject go in carLoadingPool)
        {

            if (go.name == carName)
            {
                GameObject child = Instantiate(go);//   可以实例化任意车
                child.transform.position = QCarAis[missingAiCarOrder].transform.position;
                child.transform.localRotation = QCarAis[missingAiCarOrder].transform.rotation;
                child.transform.parent = QCarAis[missingAiCarOrder].transform;
                child.transform.GetChild(1).gameObject.layer = LayerMask.NameToLayer("Player");

                break;
            }
        }

        isInstantiatingAicar = false;


    }
}
