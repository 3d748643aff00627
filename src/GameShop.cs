using UnityEngine;

/// <summary>
/// 商城界面
/// </summary>
public class GameShop : MonoBehaviour
{
    void Start()
    {
        // Clears the click lock that plane selection set, so the shop's buttons respond.
        UIManager.isClickButton = false;
    }

    private void ButtonMessage(string name)
    {
        switch (name)
        {
            case "Return":
                UIManager.UIManagerScript.uiState = UIManager.UISTATE.SelectPlane;
                Destroy(gameObject);
                break;
        }
    }
}
