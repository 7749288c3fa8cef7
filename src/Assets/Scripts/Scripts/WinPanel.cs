/*
 * Shows the win panel with the timer text, the money reward and the first starsAmount star images
 * set to starEarned; the other stars keep their current sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinPanel : MonoBehaviour
{
    public Image[] stars;
    public Sprite starEarned;
    public Text timeLeft;
    public Text reward;

    public void ShowWinPanel(int starsAmount, int moneyReward)
    {
        gameObject.SetActive(true);
        timeLeft.text = "Time left: " + UIManager.Instance.timerText.text;
        reward.text = moneyReward.ToString();
        for (int i = 0; i < stars.Length; i++)
        {
            if (i < starsAmount)
            {
                stars[i].sprite = starEarned;
            }
        }
    }
}
