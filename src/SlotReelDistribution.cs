/*
 * Lists the reel positions where one tile appears; that tile's ID is this entry's index in its
 * array.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class SlotReelDistribution
{
    public List<int> numbers;

    public SlotReelDistribution(List<int> numbers)
    {
        this.numbers = numbers;
    }
}
