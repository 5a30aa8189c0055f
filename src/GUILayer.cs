/*
 * Shows the score and, at game over, a message with the saved high score; after game over it waits
 * 5 seconds and then loads the menu scene when Action1 or Space is pressed.
 */
using InControl;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GUILayer : UpdatableEntity
{
	public override void Create()
	{
		base.Create();
		this.scoreLabel.SetText("Score: 0");
		this.gameOver.gameObject.SetActive(false);
	}

	public void UpdateScore(int score)
	{
		this.scoreLabel.SetText("Score " + score);
	}

	public void SetGameOver(int totalScore)
	{
		this.gameOver.gameObject.SetActive(true);
		// The high score is kept in PlayerPrefs and only overwritten by a higher total.
		int highScore = PlayerPrefs.GetInt("High Score", 0);
		if (totalScore > highScore)
		{
			highScore = totalScore;
			PlayerPrefs.SetInt("High Score", highScore);
		}
		this.gameOver.SetText("Game Over!\n<size=%50>High score: " + highScore + "</size>");
		this.isGameOver = true;
	}

	public override void UpdateEntity(float dt)
	{
		if (this.isGameOver)
		{
			// The delay counts down only after SetGameOver and is never reset.
			this.delayTimeLeft -= dt;
			if (this.delayTimeLeft <= 0f && (InputManager.ActiveDevice.Action1.WasPressed || Input.GetKeyDown(KeyCode.Space)))
			{
				SceneManager.LoadScene("menu");
			}
		}
	}

	public TextMeshProUGUI scoreLabel;

	public TextMeshProUGUI gameOver;

	private bool isGameOver;

	private float delayTimeLeft = 5f;
}
