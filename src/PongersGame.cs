using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the score of the table-tennis minigame and shows it. The ball calls SpawnFrom on each
/// goal.
/// </summary>
public class PongersGame : MonoBehaviour
    {
        public Text leftScoreText;
        public Text rightScoreText;

        private int leftScore;
        private int rightScore;

        /// <summary>
        /// fromRight is true when the ball went out on the right, which is a point for the left
        /// player; otherwise the right player scores.
        /// </summary>
        public void SpawnFrom(bool fromRight)
        {
            if (fromRight)
            {
                leftScore++;
            }
            else
            {
                rightScore++;
            }
            leftScoreText.text = leftScore.ToString();
            rightScoreText.text = rightScore.ToString();
        }
    }
