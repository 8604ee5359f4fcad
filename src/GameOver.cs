/*
 * Shows the final score on the match-over screen. On Start it reads both players' totals from the
 * tagged score manager, writes them to the text fields and marks the higher side as winner, or
 * shows a tie when they are equal.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour {

	public Text p1ScoreText;
	public Text p2ScoreText;
	public Text winnerText;

	private int p1Score;
	private int p2Score;
	ScoreManager scoreManager;

	// Use this for initialization
	void Start () {
		scoreManager = GameObject.FindGameObjectWithTag ("ScoreManager").GetComponent<ScoreManager>();
		GameOverStuff();

	}

	void GameOverStuff() {
		p1Score = scoreManager.getP1Score();
		p2Score = scoreManager.getP2Score();
		p1ScoreText.text = p1Score.ToString();
		p2ScoreText.text = p2Score.ToString();

		if (p1Score > p2Score) {
			winnerText.text = "<< WINNER";
		} else if (p1Score < p2Score) {
			winnerText.text = "WINNER >>";
		} else {
			winnerText.text = "= TIE =";
		}


	}
}
