/*
 * Water volume with transform, 2D size, density and box collider that can create splashes of a
 * given radius and force.
 */
using UnityEngine;

namespace IxdaRen.DynamicWaterSystem {
    public interface IDynamicWaterFluidVolume : IDynamicWaterFieldState {
        Transform transform { get; }
        Vector2 Size { get; }
        float Density { get; }
        BoxCollider Collider { get; }

        void CreateSplash(Vector3 center, float radius, float force);
    }
}
