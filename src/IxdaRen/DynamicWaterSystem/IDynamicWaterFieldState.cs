/*
 * Water-height queries taking a world position, a 3D point, or an x/z pair.
 */
namespace IxdaRen.DynamicWaterSystem {
    public interface IDynamicWaterFieldState {
        float GetWaterLevel(UnityEngine.Vector3 position);
        float GetWaterLevel(float x, float y, float z);
        float GetWaterLevel(float x, float z);
    }
}
