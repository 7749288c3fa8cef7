/*
 * A scene-wide component, looked up on first use and cached, through which scripts set the global
 * time scale and add a signed amount to the money kept in PlayerPrefs.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    private static GameController _instance;

    public static GameController Instance
    {
        get
        {
            if (_instance == null) _instance = FindObjectOfType<GameController>();
            return _instance;
        }
    }

    public void SetTimeScale(float scale)
    {
        Time.timeScale = scale;
    }

    public void UpdateMoney(int amount)
    {
        PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + amount);
    }
}
