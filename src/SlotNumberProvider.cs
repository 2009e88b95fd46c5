/*
 * Supplies the numbers used for reel spins. The random provider returns non-negative integers from
 * one System.Random created with it.
 */
using System;

public abstract class SlotNumberProvider
{
    public abstract int GetNumber();
}

public class SlotRandomNumberProvider : SlotNumberProvider
{
    Random rand;

    public SlotRandomNumberProvider()
    {
        this.rand = new Random();
    }

    public override int GetNumber()
    {
        return rand.Next();
    }
}
