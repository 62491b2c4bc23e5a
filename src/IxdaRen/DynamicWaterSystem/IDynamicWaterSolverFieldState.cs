/*
 * Reads a solver field value at an x/z coordinate.
 */
namespace IxdaRen.DynamicWaterSystem {
    public interface IDynamicWaterSolverFieldState {
        float GetFieldValue(float x, float z);
    }
}
