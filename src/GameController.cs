/*
 * Runs a match. A one-second countdown is chained through Invoke, then a timed round lets players
 * move. When the timer reaches zero it ranks every Score by ScoreQuantity. A shared top score
 * starts a tie break that removes the other players and restarts the clock. A single leader gets a
 * victory animation, a banner, and a return to the first scene ten seconds later.
 */
using UnityEngine;
using TMPro;
using System.Linq;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// CountDownTick shows 3, 2, 1 from this value, and GO appears once it reaches 0.
    /// </summary>
    private int countDownTimer = 3;
    [SerializeField]
    private TextMeshProUGUI countdown;
    [SerializeField]
    private TextMeshProUGUI timerlbl;
    [SerializeField]
    private float timer = 120;
    [SerializeField]
    private TextMeshProUGUI winnerName;
    /// <summary>
    /// Player indices sharing the top score, filled by GameFinished and read by TieBreak.
    /// </summary>
    private List<int> roundWinners = new List<int>();
    [SerializeField]
    private TextMeshProUGUI tiebreak;
    private bool gamestarted;
    private bool gamefinished;

    // Start is called before the first frame update
    void Start()
    {
        Time.timeScale = 1;
        timerlbl.text = timer.ToString();
        CountDownTick();
    }

    // Update is called once per frame
    void Update()
    {
        if (!gamestarted)
            return;

        // The check runs before the decrement, so the finish fires on the frame after the timer is
        // clamped to 0. gamefinished stops it repeating until TieBreak clears it.
        if (timer <= 0 && !gamefinished)
        {
            GameFinished();
        }

        timer -= Time.deltaTime;
        if (timer <= 0)
            timer = 0;

        timerlbl.text = timer.ToString("000");
    }

    private void GameFinished()
    {
        gamefinished = true;
        var q = from x in FindObjectsOfType<Score>()
                orderby x.ScoreQuantity descending
                select x;
        Score maxScore = q.FirstOrDefault();
        // Example: scores 5, 5, 3 for players 0, 1, 2 give roundWinners [0, 1], which sends the
        // match to TieBreak.
        roundWinners = (from x in q
                        where x.ScoreQuantity == maxScore.ScoreQuantity
                        select x.PlayerIndex).ToList();
        if (roundWinners.Count() > 1)
        {
            TieBreak();
            return;
        }
        // With a single top score, the first entry of a fresh descending sort is the winner.
        int winnerIndex = (from x in FindObjectsOfType<Score>()
                           orderby x.ScoreQuantity descending
                           select x).FirstOrDefault().PlayerIndex;

        List<PlayerController> allplayers = FindObjectsOfType<PlayerController>().ToList();

        var winner = allplayers.FirstOrDefault(x => x.playerIndex == winnerIndex);

        foreach (var item in allplayers)
        {
            item.CanMove = false;
            if (item.playerIndex != winnerIndex)
            {
                item.GetComponentInChildren<Animator>().SetTrigger("Lose");
                item.transform.LookAt(winner.transform.position);
                continue;
            }
            item.GetComponentInChildren<Animator>().SetTrigger("Victory");
        }
        winnerName.text = winner.name + " wins";
        winnerName.gameObject.SetActive(true);
        // Invoke counts scaled time, so the scale is reset to 1 for the ten-second wait.
        Invoke("ToMenu", 10);
        Time.timeScale = 1;
    }

    private void ToMenu()
    {
        SceneManager.LoadScene(0);
    }

    private void TieBreak()
    {
        // Clearing gamefinished and setting a 50-second timer lets Update call GameFinished again
        // when extra time ends.
        gamefinished = false;
        tiebreak.transform.DOPunchScale(Vector3.one, 2, 0, 5f).SetEase(Ease.InCirc);

        var players = FindObjectsOfType<PlayerController>().ToList();
        // After the tied players are removed, only the non-tied players remain, and they are
        // destroyed.
        foreach (var item in roundWinners)
        {
            players.Remove(players.FirstOrDefault(x => x.playerIndex == item));
        }
        players.ForEach(x => Destroy(x.gameObject));

        timer = 50;
        Time.timeScale = 1.5f;
    }

    private void GameStart()
    {
        countdown.text = "GO";
        countdown.transform.DOPunchScale(Vector3.one, 1, 0, 1);
        gamestarted = true;
        foreach (var item in FindObjectsOfType<PlayerController>())
        {
            item.CanMove = true;
        }
    }

    /// <summary>
    /// Schedules itself once a second through Invoke. Each call shows and decrements the number,
    /// and the call that finds 0 starts the game instead.
    /// </summary>
    private void CountDownTick()
    {
        if (countDownTimer == 0)
        {
            GameStart();
            return;
        }

        countdown.text = countDownTimer.ToString();
        countDownTimer--;

        countdown.transform.DOPunchScale(Vector3.one, 1, 0, 1).SetEase(Ease.InOutFlash);

        Invoke("CountDownTick", 1);
    }
}
