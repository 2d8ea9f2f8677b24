/*
 * Wraps a Mersenne Twister generator and maps its 32-bit output onto inclusive integer ranges.
 * Calling SetSeed replaces the generator, so the same seed always yields the same sequence.
 */
using UnityEngine;

/// <summary>
/// 乱数管理
/// </summary>
public class RandomManager
{
    private Meisui.Random.MersenneTwister m_RandomGenerator = new Meisui.Random.MersenneTwister();

    //シードを設定する
    public void SetSeed(uint seed)
    {
        m_RandomGenerator = new Meisui.Random.MersenneTwister(seed);
    }


    //範囲内(min<=乱数<=max)の整数乱数を取得する
    public int Get(int min,int max)
    {
        int range = max - min;
        if (range <= 0)
        {
            return min;
        }

        double r0 = m_RandomGenerator.genrand_Int32()/((double)uint.MaxValue + 1.0);		//0～1未満のdouble乱数を取得
        double r1 = r0 * ((double)range + 1.0);									//0～range+1未満のdouble値に変換

        // Truncation spreads values evenly over the range; for example, min 3 and max 5 give r1 in
        // [0, 3), which maps to 3, 4 or 5.
        int result = min + (int)r1;							//0～rangeの整数値に変換

        return result;
    }


}
