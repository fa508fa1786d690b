/*
 * On Awake, keeps a random subset of its child coins or destroys them all, so each spawn differs
 * between runs.
 */
using UnityEngine;

public class CoinDispenser : MonoBehaviour
{
    private void Awake()
    {
        // The integer Random.Range excludes its max, so only 7, 8 or 9 out of 0..9 pass: a 30%
        // chance unless mustHave.
        if (mustHave || Random.Range(0, 10) > 6)
        {
            if (coinPickNum < transform.childCount)
            {
                // Overwrites the field with a count from 1 to its old value inclusive, e.g. 3
                // becomes 1, 2 or 3.
                coinPickNum = Random.Range(1, coinPickNum + 1);
                GameObject[] coins = new GameObject[transform.childCount];
                int index = 0;
                foreach (Transform child in transform)
                {
                    coins[index] = child.gameObject;
                    index++;
                }

                //Fisher-Yates randomizer
                for (int i = 0; i < coins.Length; i++)
                {
                    GameObject temp = coins[i];
                    int randomIndex = Random.Range(i, coins.Length);
                    coins[i] = coins[randomIndex];
                    coins[randomIndex] = temp;
                }
                // Keeps the first coinPickNum shuffled coins; with 5 children and 2 picked,
                // indices 4, 3 and 2 are destroyed.
                for (int i = coins.Length; i > coinPickNum; i--)
                {
                    Destroy(coins[i - 1]);
                }
            }
        }
        else
        {
            foreach (Transform child in transform)
                Destroy(child.gameObject);
        }
    }
    public int coinPickNum;
    public bool mustHave;
}
