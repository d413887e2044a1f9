// Stand-in for the Unity engine's grid, meshes and renderers (UnityEngine.Grid, Mesh, MeshFilter, MeshRenderer,
// SpriteRenderer, Material, Sprite, Texture2D), UnityEngine.Rendering.ObservableList, the URP DecalProjector and
// the VFX Graph's VisualEffect. Nothing is drawn: the calls that only serve rendering do nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Grid : Component
    {
        public Vector3 cellSize { get; set; } = Vector3.one;
        public Vector3 cellGap { get; set; }

        public Vector3 CellToLocal(Vector3Int cell) => new(
            cell.x * (cellSize.x + cellGap.x), cell.y * (cellSize.y + cellGap.y), cell.z * (cellSize.z + cellGap.z));

        public Vector3 GetCellCenterLocal(Vector3Int cell) => CellToLocal(cell) + cellSize * 0.5f;

        public Vector3 GetCellCenterWorld(Vector3Int cell) => transform.localToWorldMatrix.MultiplyPoint3x4(GetCellCenterLocal(cell));
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = Array.Empty<Vector3>();
        public int[] triangles { get; set; } = Array.Empty<int>();
        public Vector2[] uv { get; set; } = Array.Empty<Vector2>();

        /// <summary>Joins the pieces, each moved by its matrix, into one mesh; triangles are re-indexed.</summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true)
        {
            // mergeSubMeshes is ignored, and every piece always goes into one triangle list;
            // Unity, given false, keeps each piece as its own submesh.
            var joinedVertices = new List<Vector3>();
            var joinedTriangles = new List<int>();
            var joinedUv = new List<Vector2>();
            foreach (var piece in combine)
            {
                foreach (int index in piece.mesh.triangles) joinedTriangles.Add(index + joinedVertices.Count);
                foreach (var vertex in piece.mesh.vertices) joinedVertices.Add(piece.transform.MultiplyPoint3x4(vertex));
                joinedUv.AddRange(piece.mesh.uv);
            }
            vertices = joinedVertices.ToArray();
            triangles = joinedTriangles.ToArray();
            uv = joinedUv.ToArray();
        }

        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
        public void RecalculateTangents() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class MeshRenderer : Component { }

    public class Sprite : Object { }

    public class Texture2D : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new();
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.GetValueOrDefault(name);
    }

    public class SpriteRenderer : Component
    {
        Material instance;
        public Sprite sprite { get; set; }
        /// <summary>One material per renderer, made on first use.</summary>
        public Material material => instance ??= new Material();
    }
}

namespace UnityEngine.Rendering
{
    public delegate void ListChangedEventHandler<T>(ObservableList<T> sender, ListChangedEventArgs<T> e);

    public class ListChangedEventArgs<T> : EventArgs
    {
        public readonly int index;
        public readonly T item;

        public ListChangedEventArgs(int index, T item)
        {
            this.index = index;
            this.item = item;
        }
    }

    public class ObservableList<T> : IEnumerable<T>
    {
        readonly List<T> items = new();
        public event ListChangedEventHandler<T> ItemAdded;
        public event ListChangedEventHandler<T> ItemRemoved;

        public int Count => items.Count;
        public T this[int index] => items[index];

        public void Add(T item)
        {
            items.Add(item);
            ItemAdded?.Invoke(this, new ListChangedEventArgs<T>(items.Count - 1, item));
        }

        public bool Remove(T item)
        {
            int index = items.IndexOf(item);
            if (index < 0) return false;
            items.RemoveAt(index);
            ItemRemoved?.Invoke(this, new ListChangedEventArgs<T>(index, item));
            return true;
        }

        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class DecalProjector : MonoBehaviour
    {
        public Vector3 pivot { get; set; }
    }
}

namespace UnityEngine.VFX
{
    public class VisualEffect : MonoBehaviour
    {
        public void Play() { }
    }
}
