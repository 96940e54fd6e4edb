using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ScoreController : MonoBehaviour
{

    public Text scoreText;
    [ReadOnly]
    public int score;

    public int wrongServedScore;
    public int goalOfLevel;

    // correct served score for patient customer,
    // correct served score for impatient customer,
    // correct served score for special customer tea.
    public int patientCustomerCorrectScore;

    public int impatientCustomerCorrectScore;

    public int specialCustomerCorrectScore;

    // if true, the score will start from the goal (for quickly testing prompose)
    public bool isTesting;

    // The correct score is determined by the type of the customer.
    [ReadOnly]
    public List<int> correctServedScores;

    // Start is called before the first frame update
    void Start()
    {
        if (isTesting)
        {
            // Starting at the goal makes CheckIfAchieveGoal true before any serving.
            score = goalOfLevel;
        }
        else
        {
            score = 0;
        }

        scoreText.text = score.ToString ();
        // Added in type order, so type 0 is patient, 1 impatient, 2 special.
        correctServedScores.Add(patientCustomerCorrectScore);
        correctServedScores.Add(impatientCustomerCorrectScore);
        correctServedScores.Add(specialCustomerCorrectScore);
    }

    // Update is called once per frame
    void Update()
    {
        scoreText.text = score.ToString ();
    }

    public void UpdateScore(bool servedCorrect, int type)
    {
        if (servedCorrect)
        {
            // type must index correctServedScores, otherwise this throws
            // ArgumentOutOfRangeException.
            score += correctServedScores[type];
        }
        else
        {
            // No floor, so the score can go negative.
            score -= wrongServedScore;
        }
    }

    public float GetScore()
    {
        return score;
    }

    public bool CheckIfAchieveGoal()
    {
        // Reaching the goal exactly counts; goal 100 with score 100 is achieved.
        return (score >= goalOfLevel);
    }

    // this function checks if the score of this round reaches the highest ever score
    public void CheckIfHighScore()
    {
        // With nothing stored the best is 0, so scores of 0 or less are never saved.
        int curHighScore = PlayerPrefs.GetInt("HighScore", 0);

        if (score > curHighScore)
        {
            // update the current high score
            PlayerPrefs.SetInt("HighScore", score);
            PlayerPrefs.Save();
        }
    }
}
