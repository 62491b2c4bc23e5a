namespace IxdaRen.DynamicWaterSystem {
    /// <summary>
    /// The solver whose field IDynamicWaterSolverFieldState samples; concrete solvers derive from it.
    /// </summary>
    public abstract class DynamicWaterSolver : IDynamicWaterSolverFieldState {
        public abstract float GetFieldValue(float x, float z);
    }
}
