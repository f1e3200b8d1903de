/*
 * Plain data record for an offer, holding prices, rewards and tier, with no behaviour.
 */
using UnityEngine;

public class OfferItem
{
    public int ID;

    public float oldPrice;
    public float currentPrice;

    public int value;

    public int[] boosterIdReward;
    public int[] boosteCount;

    public int tier;
}
