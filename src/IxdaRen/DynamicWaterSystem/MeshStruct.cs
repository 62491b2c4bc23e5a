/*
 * Holds parallel mesh data arrays (triangle indices, vertices, normals, tangents, UVs and 32-bit
 * colors) as one value.
 */
using UnityEngine;

namespace IxdaRen.DynamicWaterSystem {
    internal struct MeshStruct {
        public int[] Triangles;
        public Vector3[] Vertices;
        public Vector3[] Normals;
        public Vector4[] Tangents;
        public Vector2[] UV;
        public Color32[] Colors32;
    }
}
