/*
 * A spell component that estimates how long its effect lasts from its child particle systems.
 */
using UnityEngine;

/// <summary>
/// 技能喵
/// </summary>
public class SpellMono : MobaMono
{
    /// <summary>
    /// 获取粒子持续伤害的时长
    /// </summary>
    /// <returns></returns>
    protected float getMaxParticleLife()
    {
        ParticleSystem[] paSys = GetComponentsInChildren<ParticleSystem>();
        float maxLifeTime = 0f;
        bool isLoop = false;
        // Looping systems have no finite duration, so one is enough to stop the scan.
        foreach (ParticleSystem ps in paSys)
        {
            //如果这个特效时间是不限的，那么就返回10秒，其实返回一个很大的数值就好了
            if (ps.loop)
            {
                isLoop = true;
                break;
            }
            else
            {
                //取最大值
                if (ps.duration >= maxLifeTime)
                {
                    maxLifeTime = ps.duration;
                }
            }
        }

        if (isLoop)
        {
            // Any looping system gives a fixed 10 seconds. Otherwise the result is the longest
            // duration, or 0 when no particle systems are found.
            return 10f;
        }
        else
        {
            return maxLifeTime;
        }
    }
}
