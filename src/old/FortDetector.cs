/*
 * Entering the fort's radius sets the fort-battle flag and the fort's fraction; leaving clears
 * only the flag.
 */
using UnityEngine;

public class FortDetector : LocationDetector
{
    public int Fraction;

    protected override void Enter()
    {
        Events.InFortBatllt = true;
        Events.InTownFortFraction = Fraction;
    }

    protected override void Leave()
    {
        Events.InFortBatllt = false;
    }
}
