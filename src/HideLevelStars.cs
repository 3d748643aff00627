/*
 * Shows as many star objects as the level has earned. The level index is read from this
 * GameObject's name.
 */
using UnityEngine;

public class HideLevelStars : MonoBehaviour
{
    public GameObject[] Stars;

    private int starNum;

    // Use this for initialization
    void Start()
    {
        HideStars();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void HideStars()
    {
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].SetActive(false);
        }

        // The object's name must be a plain integer, or int.Parse throws. The stored star count
        // must not exceed Stars.Length.
        int index = int.Parse(gameObject.name);
        starNum = UIManager.LevelStars[index];
        for (int i = 0; i < starNum; i++)
        {
            Stars[i].SetActive(true);
        }
    }
}
