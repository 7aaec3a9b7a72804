using System.Collections.Generic;
using UnityEngine;

namespace Scripts.Interface
{
    public enum GameOutcome { Loose, Win }

    /// <summary>What a game left when it ended, for the program that hosts it.</summary>
    public class GameResult
    {
        public GameOutcome outcome;
        public int questions, goodAnswers, badAnswers;

        public override string ToString() =>
            $"{outcome}: {questions} questions, {goodAnswers} good answers, {badAnswers} bad answers";
    }

    /// <summary>Base of every game: counts the questions and answers (of type T) and ends the game once.</summary>
    public abstract class MainGameScript<T> : MonoBehaviour
    {
        public enum GameState { LOSE, WIN }

        private readonly GameResult result = new GameResult();
        private readonly HashSet<T> badAnswersOfQuestion = new HashSet<T>();
        private bool ended;

        /// <summary>Null until the game ends; the counts go on to the end of the answer that ended it.</summary>
        public GameResult Result => ended ? result : null;

        public void RegisterQuestion(bool log = true)
        {
            result.questions++;
            badAnswersOfQuestion.Clear();
            if (log) Debug.Log("Question " + result.questions);
        }

        public void RegisterAnswer(bool good, T answer)
        {
            if (good)
            {
                result.goodAnswers++;
                return;
            }
            result.badAnswers++;
            badAnswersOfQuestion.Add(answer);
        }

        /// <summary>True when this answer has not been registered as bad in the current question.</summary>
        public bool IsUniqueBadAnswer(T answer) => !badAnswersOfQuestion.Contains(answer);

        public void die() => die(GameOutcome.Loose);
        public void die(bool won) => die(won ? GameOutcome.Win : GameOutcome.Loose);
        public void die(int outcome) => die((GameOutcome)outcome);

        public void die(GameOutcome outcome)
        {
            if (ended) return;
            ended = true;
            result.outcome = outcome;
        }
    }
}
