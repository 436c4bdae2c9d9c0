/*
 * Per-wave settings; waveLength and each random platform gap are divided by
 * GameConstant.gameSpeedForCalWaveTime to turn distances into times.
 */
using UnityEngine;
namespace GameScripts
{
    [System.Serializable]
    public class WaveSetting
    {
        [Header("Wave Setting")]
        public float waveLength;
        public float gameSpeed;
        public Vector2 distanceBetweenPlatform;
        [Header("ListPlatform")]
        public PlatformController[] listPlatform;
        public float currentWaveDuration {
            get;
            set;
        }
        public float delaySpawnPlatform {
            get {
                // E.g. a gap of 4 to 8 with a divisor of 4 gives 1 to 2, drawn anew on each read.
                return Random.Range(distanceBetweenPlatform.x, distanceBetweenPlatform.y) / GameConstant.gameSpeedForCalWaveTime;
            }
        }

        public void  GetWaveDuration()
        {
            currentWaveDuration = waveLength/GameConstant.gameSpeedForCalWaveTime;
        }
    }
}
