/*
 * Counts impressions per alert name in PlayerPrefs. Each Init adds one, and IsMet holds once the
 * count reaches requiredCount, for example on the third Init when it is 3.
 */
using UnityEngine;

public class ImpressionCriteria : ICriteria {
    public string name;
    public int requiredCount = 3;
    private int currentCount {
        get {
            return PlayerPrefs.GetInt("AlertImpression_" + name, 0 );
        }
    }

    public void Init() {
        PlayerPrefs.SetInt("AlertImpression_" + name, (currentCount+1));
        GeekLog.Log<ImpressionCriteria>("Init(): " + name + " count: " + currentCount + " required: " + requiredCount);
    }
    public bool IsMet() {
        return currentCount >= requiredCount;
    }
}
