/*
 * Lets other scripts reach the in-game UI through Instance, which is set in Awake. ShowPage turns
 * on exactly one page, at once or after a delay. The other methods write score, coins, the fail
 * message and race coins into fixed textfields slots.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIHandler : MonoBehaviour {

    public static UIHandler Instance;

    public Button pauseButton;
    // 0 in-game score, 1 coins, 2 fail message, 5 race coins, 6 race distance, 7 race result.
    public Text[] textfields;
    // 0 in-game, 1 fail, 5 race result.
    [SerializeField]
    private GameObject[] pages;
    [SerializeField]
    private GameObject _igChallengeUI;

    private void Awake()
    {
        Instance = this;
    }

    public void ShowPage(int page, float delay = 0)
    {
        StartCoroutine(ShowPageAfter(page, delay));
    }

    IEnumerator ShowPageAfter(int page, float delay)
    {
        if (delay > 0)
            yield return new WaitForSeconds(delay);
        // With a delay of 0 the coroutine runs to its end inside StartCoroutine, so the page
        // switches before ShowPage returns. An index outside pages turns every page off.
        for (int i = 0; i < pages.Length; i++)
            pages[i].SetActive(i == page);
    }

    public void ShowIGChallengeUI(bool show)
    {
        _igChallengeUI.SetActive(show);
    }

    public void ShowScoreIngame(string score)
    {
        textfields[0].text = score;
    }

    public void AddCoin()
    {
        textfields[1].text = GameManager.coinsCollected.ToString();
    }

    public void ShowFail(string message)
    {
        ShowPage(1);
        textfields[2].text = message;
    }

    public void ShowScores()
    {
        textfields[5].text = GameManager.coinsCollected.ToString();
    }
}
