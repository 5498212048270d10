/*
 * Draws a flat quad centred on this object, width wide, from local y = 0 up to y = height. The
 * quad is rebuilt only when height changes. Its texture v runs over height units, so it repeats
 * along the length when tiling. The editor gizmo marks both ends and triggers the same rebuild
 * check.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Hundred.Visual {
	[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
	public class StraightRopeVisual : MonoBehaviour {
	
		[SerializeField] private float height = 0f;
		[HideInInspector] private float lastHeight = 0f;
		[SerializeField] private float width = 0f;
		private MeshRenderer meshRenderer;
		private MeshFilter meshFilter;
		private Mesh mesh;

		/// <summary>
		/// These buffers are not serialized; vertices and uvs are refilled on every rebuild, while
		/// triangles and colours persist after the first fill.
		/// </summary>
		private List<Vector3> vertices = new List<Vector3>();
		private List<int> triangles = new List<int>();
		private List<Color32> colors = new List<Color32>();
		private List<Vector2> uvs = new List<Vector2>();

		private void Start () {
			meshRenderer = GetComponent<MeshRenderer>();
			meshFilter = GetComponent<MeshFilter>();
			DrawMesh();
		}

		private void DrawMesh () {

			if ( mesh == null ) {
				meshRenderer = GetComponent<MeshRenderer>();
				meshFilter = GetComponent<MeshFilter>();

				mesh = new Mesh();
				mesh.MarkDynamic();

				meshFilter.mesh = mesh;
			}
			
			vertices.Clear();
			uvs.Clear();

			// Vertices are in this object's own space, so the quad starts at its origin.
			Vector3 from = new Vector3(0, height, 0);
			Vector3 to = Vector3.zero;

			// Vertices and uvs were just cleared, so this block and the uv block refill them every
			// time; triangles and colours are never cleared, so their blocks run only on the first
			// build.
			if ( vertices.Count < 4 ) {

			vertices.Add(new Vector3(- width * 0.5f, from.y, 0f));
			vertices.Add(new Vector3(width * 0.5f, from.y, 0f));
			vertices.Add(new Vector3(width * 0.5f, to.y, 0f));
			vertices.Add(new Vector3(- width * 0.5f, to.y, 0f));
			}
			

			if ( uvs.Count < 4 ) {
			// With height 3, v goes from -3 at the top to 0 at the bottom, so the texture spans
			// three repeats.
			uvs.Add(new Vector2(0f, to.y - from.y));
			uvs.Add(new Vector2(1f, to.y - from.y));
			uvs.Add(new Vector2(1f, 0f));
			uvs.Add(new Vector2(0f, 0f));
			}

		

			// Two triangles, 0,1,2 and 0,2,3, cover the quad, top-left first, clockwise.
			if ( triangles.Count < 6 ) {
			triangles.Add(0);
			triangles.Add(1);
			triangles.Add(2);

			triangles.Add(0);
			triangles.Add(2);
			triangles.Add(3);
			}
			

			if ( colors.Count < 4 ) {
				for ( int i = 0; i < 4; i ++ ) {
					colors.Add(Color.white);
				}
			}

			mesh.SetVertices(vertices);
			mesh.SetTriangles(triangles, 0);
			mesh.SetColors(colors);
			mesh.SetUVs(0, uvs);
			mesh.UploadMeshData(false);
		}

		private void Update () {

			// lastHeight is written before the check so one change triggers exactly one rebuild.
			bool different = height != lastHeight;

			lastHeight = height;

			// A width change alone does not rebuild; the mesh picks it up on the next height
			// change.
			if ( different ) {
				DrawMesh();
			}
		}

		private void OnDestroy () {
			Destroy(mesh);
		}

		void OnDrawGizmosSelected () {
			// The gizmo measures height along world up from the object's world position and
			// ignores its rotation and scale.
			Vector3 from = transform.position;
			Vector3 to = from + new Vector3(0, height, 0);
			Gizmos.DrawWireCube(from, new Vector3(1f,1f,1f));
			Gizmos.DrawWireCube(to, new Vector3(1f,1f,1f));
			Gizmos.DrawLine(from, to);
			Update();
		}
	}
}
