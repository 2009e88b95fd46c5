/*
 * Holds reward tuning as a ScriptableObject asset. It has one set of base values for bounty and
 * for each star rating, plus nested lists keyed by district, then tower, then floor number. Each
 * floor entry carries a cash multiplier per star count, boss gold, and divisors for failure and
 * replay. There is no lookup logic here, so callers search the lists themselves.
 */
using System.Collections.Generic;
using UnityEngine;

public class FloorRewards : ScriptableObject
{
    [System.Serializable]
    public class RewardsBaseData
    {
		public int Bounty;
		public int ZeroStar;
    	public int OneStar;
    	public int TwoStar;
    	public int ThreeStar;
    }

    [System.Serializable]
    public class TowerLookupData
    {
        public int DistrictNumber;
		public int CompleteGold;
        public List<FloorLookupData> TowerData;
    }

    [System.Serializable]
    public class FloorLookupData
    {
        public int TowerNumber;
		public int CompleteGold;
        public List<FloorRewardData> FloorData;
    }

    [System.Serializable]
    public class FloorRewardData
    {
        public int FloorNumber;
		public float CashMultiplier;
		public float ZeroStarCashMultiplier;
		public float OneStarCashMultiplier;
		public float TwoStarCashMultiplier;
		public float ThreeStarCashMultiplier;
        public int BossCompleteGold;
        public int FailureDivisor;
        public int ReplayDivisor;
    }
    
    public RewardsBaseData RewardsBaseDatas = new RewardsBaseData();
    public List<TowerLookupData> AllFloorRewardDatas = new List<TowerLookupData>();

}
