/*
 * Full water configuration: it combines height queries and volume members with a plane collider,
 * grid dimensions, node size, solver, resolution and speed limits, and mesh and obstruction
 * options.
 */
using UnityEngine;

namespace IxdaRen.DynamicWaterSystem {
    public interface IDynamicWaterSettings : IDynamicWaterFieldState,
        IDynamicWaterFluidVolume {
        BoxCollider PlaneCollider { get; }

        Vector2Int GridSize { get; }

        float NodeSize { get; }

        DynamicWaterSolver Solver { get; }

        int MaxResolution();

        float MaxSpeed();

        bool CalculateNormals { get; }
        bool UseFastNormals { get; }
        bool SetTangents { get; }

        bool UseObstructions { get; }
        int ObstructionDataErosion { get; }
        bool MeshBakeObstructionData { get; }
    }
}
