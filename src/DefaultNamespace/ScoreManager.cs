namespace DefaultNamespace
{
    public class ScoreManager : MonoSingleton<ScoreManager>
    {
        public int score;

        public void AddScore(int amount)
        {
            score += amount;
        }
    }
}
