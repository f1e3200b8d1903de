/// <summary>
/// Mersenne Twister (MT19937) random numbers: a seed always gives the same sequence, on every
/// device.
/// </summary>
public class MTRandom
{
    private const int N = 624;
    private const int M = 397;

    private uint[] mt = new uint[N];
    private int index;

    public MTRandom(int seed)
    {
        mt[0] = (uint)seed;
        for (index = 1; index < N; index++)
        {
            mt[index] = 1812433253u * (mt[index - 1] ^ (mt[index - 1] >> 30)) + (uint)index;
        }
    }

    /// <summary>A number from 0 to max - 1.</summary>
    public int next(int max)
    {
        return (int)(((ulong)NextUInt() * (ulong)max) >> 32);
    }

    private uint NextUInt()
    {
        if (index >= N)
        {
            // All N words are renewed at once, each from its neighbour and the word M further on.
            for (int k = 0; k < N; k++)
            {
                uint y = (mt[k] & 0x80000000u) | (mt[(k + 1) % N] & 0x7fffffffu);
                mt[k] = mt[(k + M) % N] ^ (y >> 1) ^ ((y & 1u) * 0x9908b0dfu);
            }
            index = 0;
        }

        uint x = mt[index++];
        x ^= x >> 11;
        x ^= (x << 7) & 0x9d2c5680u;
        x ^= (x << 15) & 0xefc60000u;
        x ^= x >> 18;
        return x;
    }
}
