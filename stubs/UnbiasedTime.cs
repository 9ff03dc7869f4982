// Stand-in for the UnbiasedTime plug-in (cheat-resistant device time): here simply the machine's clock.
using System;

public class UnbiasedTime
{
    static UnbiasedTime _instance = new UnbiasedTime();

    public static UnbiasedTime Instance { get { return _instance; } }

    public DateTime Now()
    {
        return DateTime.Now;
    }
}
