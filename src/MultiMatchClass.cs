/// <summary>
/// Plain data holder pairing a match's price, reward and score values.
/// </summary>
public class MultiMatchClass {
    public int matchPrice;
    public int matchReward;
	public int matchScore;

	public MultiMatchClass(int cost, int reward, int score){
		matchPrice = cost;
		matchReward = reward;
		matchScore = score;
	}

}
