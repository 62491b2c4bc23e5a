/*
 * Three flags for mesh updates: normal calculation, fast normals and tangent writing.
 */
using UnityEngine;

namespace IxdaRen.DynamicWaterSystem {
    public interface IDynamicWaterMeshSettings {
        bool CalculateNormals { get; }
        bool UseFastNormals { get; }
        bool SetTangents { get; }
    }
}
