/*
 * Keeps the device acceleration from the two latest OnUpdate calls: the 01 fields hold the newest
 * reading and the 02 fields the one before it. All six start at zero.
 */
using UnityEngine;

public static class AccelerationHelper {
    private static float accToleranceXAxis01;
    private static float accToleranceYAxis01;
    private static float accToleranceZAxis01;
    private static float accToleranceXAxis02;
    private static float accToleranceYAxis02;
    private static float accToleranceZAxis02;
    static AccelerationHelper() {
        accToleranceXAxis01 = 0f;
        accToleranceYAxis01 = 0f;
        accToleranceZAxis01 = 0f;
        accToleranceXAxis02 = 0f;
        accToleranceYAxis02 = 0f;
        accToleranceZAxis02 = 0f;
    }
    
    
    public static void OnUpdate() {
        // The old newest reading must be copied before the new one overwrites it.
        accToleranceXAxis02 = accToleranceXAxis01;
        accToleranceYAxis02 = accToleranceYAxis01;
        accToleranceZAxis02 = accToleranceZAxis01;
        accToleranceXAxis01 = Input.acceleration.x;
        accToleranceYAxis01 = Input.acceleration.y;
        accToleranceZAxis01 = Input.acceleration.z;
    }
}
