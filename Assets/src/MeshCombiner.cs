/*
 * Merges many meshes into one mesh held by a single object. Both methods first set the target's
 * rotation and position to identity and origin. Each source's localToWorldMatrix then expresses
 * its placement relative to the target, and the original transform is restored afterwards. The
 * instance method combines its children and then deactivates them. The static method combines a
 * given list, adds any missing MeshFilter and MeshRenderer, and can hand the sources back to the
 * object pool.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MeshCombiner : MonoBehaviour
{

    public void CombineMeshes()
    {
        Quaternion oldRot = transform.rotation;
        Vector3 oldPos = transform.position;

        // Scale is not reset, so any scale on the target is still baked into the child matrices.
        transform.rotation = Quaternion.identity;
        transform.position = Vector3.zero;

        MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
        Debug.Log(name + " is combining " + meshFilters.Length + " meshes");

        Mesh finalMesh = new Mesh();

        CombineInstance[] combine = new CombineInstance[meshFilters.Length];

        for (int i = 0; i < meshFilters.Length; i++)
        {
            // The target's own MeshFilter is skipped, and its slot in combine keeps the default
            // CombineInstance value.
            if (meshFilters[i].transform == transform)
                continue;

            // Only submesh 0 of each source is taken; any other submeshes are left out of the
            // result.
            combine[i].subMeshIndex = 0;
            combine[i].mesh = meshFilters[i].sharedMesh;
            combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
        }
        finalMesh.CombineMeshes(combine);
        // Assumes this object has its own MeshFilter to receive the combined mesh.
        GetComponent<MeshFilter>().sharedMesh = finalMesh;

        transform.rotation = oldRot;
        transform.position = oldPos;

        // disable all child objects
        for (int i = 0; i < transform.childCount; i++)
        {
            // Every direct child is hidden, including ones without a mesh, because the combined
            // mesh now draws their geometry.
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    public static void CombineMeshes(GameObject parent, List<GameObject> objects, bool destroyObjectsAtTheEnd)
    {
        Quaternion oldRot = parent.transform.rotation;
        Vector3 oldPos = parent.transform.position;

        parent.transform.rotation = Quaternion.identity;
        parent.transform.position = Vector3.zero;

        // Each listed object is expected to carry a MeshFilter.
        MeshFilter[] meshFilters = objects.Select(u => u.GetComponent<MeshFilter>()).ToArray();

        Mesh finalMesh = new Mesh();

        CombineInstance[] combine = new CombineInstance[meshFilters.Length];

        Material mat = null;
        if (meshFilters.Length > 0)
        {
            // The whole result uses the first object's material. Renderer.material returns an
            // instance of it, not the shared asset.
            mat = meshFilters[0].GetComponent<MeshRenderer>().material;
        }
        for (int i = 0; i < meshFilters.Length; i++)
        {
            if (meshFilters[i].transform == parent.transform)
            {
                continue;
            }
            combine[i].subMeshIndex = 0;
            // This reads MeshFilter.mesh, which in Unity gives a per-object instance, while the
            // instance method reads sharedMesh.
            combine[i].mesh = meshFilters[i].mesh;
            combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
        }
        finalMesh.CombineMeshes(combine);

        MeshFilter meshFilter = parent.GetComponent<MeshFilter>();
        // Missing components are added so the parent can display the result.
        if (meshFilter == null)
        {
            meshFilter = parent.AddComponent<MeshFilter>();
        }
        MeshRenderer renderer = parent.GetComponent<MeshRenderer>();
        if (renderer == null)
        {
            renderer = parent.AddComponent<MeshRenderer>();
        }
        meshFilter.sharedMesh = finalMesh;
        if (mat != null)
            renderer.material = mat;

        parent.transform.rotation = oldRot;
        parent.transform.position = oldPos;
        if (destroyObjectsAtTheEnd)
        {
            for (int i = 0; i < objects.Count; i++)
            {
                // Sources go back through the pool after their geometry has been copied into
                // finalMesh.
                GameController.This.Prefabs.DestroyPooledObject(objects[i]);
            }
        }
    }

}
