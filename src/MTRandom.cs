/// <summary>
/// Mersenne Twister (MT19937) random numbers, so a seed gives the same sequence on every device.
/// </summary>
public class MTRandom
{
    const int N = 624;
    const int M = 397;
    readonly uint[] state = new uint[N];
    int index = N;

    public MTRandom(int seed)
    {
        state[0] = (uint)seed;
        for (int i = 1; i < N; i++)
        {
            state[i] = 1812433253u * (state[i - 1] ^ (state[i - 1] >> 30)) + (uint)i;
        }
    }

    public uint NextUInt()
    {
        if (index >= N)
        {
            for (int i = 0; i < N; i++)
            {
                uint y = (state[i] & 0x80000000u) | (state[(i + 1) % N] & 0x7fffffffu);
                state[i] = state[(i + M) % N] ^ (y >> 1) ^ ((y & 1u) * 0x9908b0dfu);
            }
            index = 0;
        }
        uint x = state[index++];
        x ^= x >> 11;
        x ^= (x << 7) & 0x9d2c5680u;
        x ^= (x << 15) & 0xefc60000u;
        x ^= x >> 18;
        return x;
    }

    /// <summary>
    /// A number from 0 up to, but not including, max.
    /// </summary>
    public int Next(int max)
    {
        return (int)(((ulong)NextUInt() * (uint)max) >> 32);
    }
}
