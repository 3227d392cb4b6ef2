/*
 * Fills the arena's stand sectors with pooled fan models in proportion to attendance, gives each
 * fan a shirt material, and merges child meshes into fewer renderers. It also scrolls billboard
 * ads and returns players, officials, ball, stands and fans to the pool. PopulateStands consumes a
 * list of seat positions and calls CreateAFan for each chosen seat, and CreateAFan calls
 * GetColorForFan; the QualityFans3D option shapes all three steps. Combine, CombineSeats and
 * CombineFans each merge objects already parented under a given GameObject. The billboard fields
 * _currentAd, _areBillboardsChanging, _offsetToReach and _currentWaitBillboard are shared between
 * ResetBillboards and UpdateBillboards.
 */
#region Imports
using Assets.Prefabs.Games;
using LibMEMOIRE.Options;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Salle;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LibTRANSVERSE.Helper;
using Vector3 = UnityEngine.Vector3;

#endregion

public partial class Arena3DController : MonoBehaviour
{
    #region Functions

    /// <summary>
    /// Places fans on random seats of one sector. The positions list is consumed, because each used
    /// seat is removed from it, so the caller's list shrinks. A seat's own rotation, when set,
    /// overrides the shared rotation.
    /// </summary>
    private void PopulateStands(int attendance, int capacity, List<Tuple<Vector3, Vector3?>> positions, Vector3 rotation, GameObject parent, bool isCouronne2)
    {
        try
        {
            // An empty sector returns before any filtering or division.
            if (positions.Count == 0) return;

            // remove all supporters for this quality option
            switch (Options_Memoire.Params.QualityFans3D)
            {
                case QualityFans.Disabled:
                    // Disabled empties the list, leaving no seat to fill.
                    positions.Clear();
                    break;
                case QualityFans.OnlyFirstRows:
                    // Keeps only seats near the court (|x| ≤ 25 and |y| ≤ 30), the same bounds
                    // CreateAFan uses for isFar. The fill share below then applies to the kept
                    // seats only.
                    positions.RemoveAll(u => Math.Abs(u.Item1.x) > 25 || Math.Abs(u.Item1.y) > 30);
                    break;
            }

            // Float division; capacity 0 yields infinity or NaN, Convert.ToInt32 then throws
            // OverflowException, and the catch logs it.
            var percentageFill = (float)attendance / (float)capacity;
            // Example: attendance 6000 and capacity 8000 give 0.75; with 120 seats left,
            // Floor(90.0) gives 90 fans.
            var numberOfPeopleToCreateInThisSector = Convert.ToInt32(Math.Floor(percentageFill * positions.Count));

            // The loop is bounded by the sector's share of attendance and by the remaining seats,
            // so the sector fills until either runs out.
            for (int teamAlreadyCreated = 0; teamAlreadyCreated < numberOfPeopleToCreateInThisSector && positions.Count > 0; teamAlreadyCreated++)
            {
                // Picks an unused seat uniformly; removing it afterwards keeps two fans from
                // sharing a seat.
                var index = Partie_Memoire.random.Next(0, positions.Count);
                CreateAFan(positions[index].Item1, positions[index].Item2 ?? rotation, parent, isCouronne2);
                positions.RemoveAt(index);
            }
        }
        catch (Exception e)
        {
            // Errors are logged, not rethrown; fans created before the failure stay in place.
            Monitoring.Exception(e, GetType() + ">" + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Takes a pooled fan model chosen by quality and by distance from the court, puts it under
    /// parent, and tints its shirt.
    /// </summary>
    private void CreateAFan(Vector3 position, Vector3 rotation, GameObject parent, bool isCouronne2)
    {
        try
        {
            var fanPooledType = ObjectPoolItem.PoolObjectType.Fan1;
            int random = 0;

            // Same bounds as the OnlyFirstRows filter in PopulateStands.
            bool isFar = Math.Abs(position.x) > 25 || Math.Abs(position.y) > 30;
            switch (Options_Memoire.Params.QualityFans3D)
            {
                case QualityFans.Low:
                    if (isCouronne2 || isFar)
                    {
                        // Integer Random.Range excludes its maximum, so this always yields 3
                        // (Fan3).
                        random = UnityEngine.Random.Range(3, 4);
                    }
                    else
                    {
                        // Yields 3 to 6, i.e. Fan3 to Fan6.
                        random = UnityEngine.Random.Range(3, 7);
                    }
                    break;
                case QualityFans.Normal:
                    if (isCouronne2 || isFar)
                    {
                        random = UnityEngine.Random.Range(3, 4);
                    }
                    else
                    {
                        // Yields 2 to 6, adding Fan2 for near seats in Normal quality.
                        random = UnityEngine.Random.Range(2, 7);
                    }
                    break;
            }
            // For qualities not handled above, such as OnlyFirstRows, random stays 0, no case
            // matches, and Fan1 is kept.
            switch (random)
            {
                case 1:
                    fanPooledType = ObjectPoolItem.PoolObjectType.Fan1;
                    break;
                case 2:
                    fanPooledType = ObjectPoolItem.PoolObjectType.Fan2;
                    break;
                case 3:
                    fanPooledType = ObjectPoolItem.PoolObjectType.Fan3;
                    break;
                case 4:
                    fanPooledType = ObjectPoolItem.PoolObjectType.Fan4;
                    break;
                case 5:
                    fanPooledType = ObjectPoolItem.PoolObjectType.Fan5;
                    break;
                case 6:
                    fanPooledType = ObjectPoolItem.PoolObjectType.Fan6;
                    break;
                case 7:
                    fanPooledType = ObjectPoolItem.PoolObjectType.Fan7;
                    break;
                case 8:
                    fanPooledType = ObjectPoolItem.PoolObjectType.Fan8;
                    break;
                case 9:
                    fanPooledType = ObjectPoolItem.PoolObjectType.Fan9;
                    break;
            }

            var fan = GameController.This.Prefabs.GetPooledObject(fanPooledType);

            fan.transform.position = position;
            fan.transform.localEulerAngles = rotation;
            // With worldPositionStays false the transform keeps the values written above as local
            // values, so they are read relative to parent.
            fan.transform.SetParent(parent.transform, false);

            // Only models with a child named T_Shirt get a shirt material; others keep their own
            // look.
            Transform t_shirt_Transform = fan.transform.Find("T_Shirt");
            if (t_shirt_Transform != null)
            {
                MeshRenderer renderer = t_shirt_Transform.GetComponent<MeshRenderer>();
                renderer.material = GetColorForFan(isCouronne2, isFar);
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + ">" + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Draws 1 to 99, since the maximum is excluded. The first _percentageColor1 values give
    /// material 0 and the next _percentageColor2 values give material 1. With 40 and 30, for
    /// example, 1–40 gives 0, 41–70 gives 1, and 71–99 fall through to the random picks below.
    /// </summary>
    private Material GetColorForFan(bool isCouronne2, bool isFar)
    {
        var percentage = UnityEngine.Random.Range(1, 100);

        if (percentage <= _percentageColor1) return materials_Tshirt_Fans[0];
        if (percentage <= _percentageColor1 + _percentageColor2) return materials_Tshirt_Fans[1];

        // When a team plays at home, the random pool starts at index 2 and skips the first two
        // materials.
        var indexFirst = _isAnyTeamPlayingHome ? 2 : 0;

        if (isCouronne2 || isFar)
            return materials_Tshirt_Fans[UnityEngine.Random.Range(indexFirst, indexFirst + 3)];
        else
        {
            switch (Options_Memoire.Params.QualityFans3D)
            {
                case QualityFans.OnlyFirstRows:
                case QualityFans.Low:
                    // Low and OnlyFirstRows draw from index 0 up to indexFirst + 2, so the first
                    // two materials can come up here again.
                    return materials_Tshirt_Fans[UnityEngine.Random.Range(0, indexFirst + 3)];
                case QualityFans.Normal:
                default:
                    // Normal draws from indexFirst up to Count − 2, since the maximum is excluded;
                    // with 8 materials and a home team this gives indices 2–6.
                    return materials_Tshirt_Fans[UnityEngine.Random.Range(indexFirst, materials_Tshirt_Fans.Count - 1)];
            }
        }
    }

    /// <summary>
    /// Merges every child mesh of parentToCombine into one mesh on parentToCombine itself, with one
    /// submesh per distinct material name, so the group draws through a single renderer.
    /// </summary>
    private void Combine(GameObject parentToCombine)
    {
        ArrayList materials = new ArrayList();
        ArrayList instances = new ArrayList();

        MeshFilter[] filters = parentToCombine.GetComponentsInChildren<MeshFilter>();
        foreach (MeshFilter filter in filters)
        {
            MeshRenderer curRenderer = filter.GetComponent<MeshRenderer>();
            // Skips renderers whose material count differs from the mesh's submesh count, because
            // submesh s is paired with material s.
            if (!curRenderer || !filter.sharedMesh || curRenderer.sharedMaterials.Length != filter.sharedMesh.subMeshCount) continue;

            for (int s = 0; s < filter.sharedMesh.subMeshCount; s++)
            {
                // Materials are matched by name, so two material assets sharing a name end up in
                // the same submesh.
                int materialArrayIndex = Contains(materials, curRenderer.sharedMaterials[s].name);
                if (materialArrayIndex == -1)
                {
                    materials.Add(curRenderer.sharedMaterials[s]);
                    materialArrayIndex = materials.Count - 1;
                }
                // One list is appended per submesh, so a list always exists at every material
                // index found so far.
                instances.Add(new ArrayList());

                CombineInstance ci = new CombineInstance();
                // Baking each part's localToWorldMatrix puts its vertices in world space.
                ci.transform = curRenderer.transform.localToWorldMatrix;
                ci.subMeshIndex = s;
                ci.mesh = filter.sharedMesh;
                (instances[materialArrayIndex] as ArrayList).Add(ci);
            }
        }

        MeshFilter meshFilter = parentToCombine.GetComponent<MeshFilter>();
        if (meshFilter == null)
        {
            meshFilter = parentToCombine.AddComponent<MeshFilter>();
        }

        MeshRenderer meshRenderer = parentToCombine.GetComponent<MeshRenderer>();
        if (meshRenderer == null)
        {
            meshRenderer = parentToCombine.AddComponent<MeshRenderer>();
        }

        Mesh[] meshes = new Mesh[materials.Count];
        CombineInstance[] combineInstances = new CombineInstance[materials.Count];

        for (int m = 0; m < materials.Count; m++)
        {
            CombineInstance[] combine = (instances[m] as ArrayList).ToArray(typeof(CombineInstance)) as CombineInstance[];
            meshes[m] = new Mesh();
            // All parts sharing one material merge into a single submesh.
            meshes[m].CombineMeshes(combine, true, true);

            combineInstances[m] = new CombineInstance();
            combineInstances[m].mesh = meshes[m];
            combineInstances[m].subMeshIndex = 0;
        }

        meshFilter.sharedMesh = new Mesh();
        // mergeSubMeshes false keeps one submesh per material, so submesh m lines up with mats[m].
        meshFilter.sharedMesh.CombineMeshes(combineInstances, false, false);

        Material[] mats = materials.ToArray(typeof(Material)) as Material[];
        meshRenderer.materials = mats;
    }

    /// <summary>
    /// Linear search by material name that returns the first matching index, or -1 when nothing
    /// matches; every entry must be a Material.
    /// </summary>
    int Contains(ArrayList searchList, string searchName)
    {
        for (int i = 0; i < searchList.Count; i++)
        {
            if (((Material)searchList[i]).name == searchName)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Merges the parts of every seat object, inactive children included, into one two-submesh mesh
    /// on parent, and returns each seat to the pool once its parts are read.
    /// </summary>
    private void CombineSeats(GameObject parent, List<GameObject> seats)
    {
        var instanceTop = new List<CombineInstance>();
        var instanceBottom = new List<CombineInstance>();

        Material materialTop = null;
        Material materialBottom = null;

        for (var i = 0; i < seats.Count; i++)
        {
            var y = seats[i];
            var parents = y.GetComponentsInChildren<MeshFilter>(true);
            for (var j = 0; j < parents.Length; j++)
            {
                var seat = parents[j];

                var ci = new CombineInstance();
                var mr = seat.GetComponent<MeshRenderer>();
                var nmmm = mr.gameObject.name;
                // "top" is tested first, so a part whose name holds both words joins this group,
                // and parts matching neither word are left out. The first material found in each
                // group is used for the whole group.
                if (nmmm.Contains("top"))
                {
                    ci.mesh = seat.mesh;
                    ci.transform = seat.transform.localToWorldMatrix;
                    instanceBottom.Add(ci);
                    if (materialTop == null)
                        materialTop = mr.material;
                }
                else if (nmmm.Contains("base"))
                {
                    ci.mesh = seat.mesh;
                    ci.transform = seat.transform.localToWorldMatrix;
                    instanceTop.Add(ci);
                    if (materialBottom == null)
                        materialBottom = mr.material;
                }
            }

            // The seat object goes back to the pool right after its parts are collected.
            GameController.This.Prefabs.DestroyPooledObject(y);
        }

        var topMesh = new Mesh();
        topMesh.CombineMeshes(instanceTop.ToArray());
        var bottomMesh = new Mesh();
        bottomMesh.CombineMeshes(instanceBottom.ToArray());

        var cis = new CombineInstance[2];

        // Now create a combine instance using the intermediate meshes, and combine them
        cis[0].mesh = topMesh;
        cis[0].transform = parent.transform.localToWorldMatrix;
        cis[1].mesh = bottomMesh;
        cis[1].transform = parent.transform.localToWorldMatrix;

        var combined = new Mesh();
        // The "base" parts form submesh 0 and the "top" parts form submesh 1, which matches the
        // material order set below.
        combined.CombineMeshes(cis, false, false);

        var mf = parent.GetComponent<MeshFilter>();
        if (mf == null)
        {
            mf = parent.AddComponent<MeshFilter>();
        }
        mf.mesh = combined;

        var meshRenderer = parent.GetComponent<MeshRenderer>();
        if (meshRenderer == null)
            meshRenderer = parent.AddComponent<MeshRenderer>();

        meshRenderer.materials = new Material[] { materialBottom, materialTop };
    }

    /// <summary>
    /// Groups fan meshes by fan object name plus material name. For each group holding more than
    /// one mesh, it adds a child GameObject carrying the merged mesh and returns the group's fans
    /// to the pool; single-mesh groups keep their original fan.
    /// </summary>
    private void CombineFans(GameObject parent)
    {
        var listMeshsByMaterial = new List<Tuple<string, Material, List<CombineInstance>, List<GameObject>>>();
        foreach (Transform fantransform in parent.transform)
        {
            var currentFan = fantransform.gameObject;

            var meshFilters = currentFan.GetComponentsInChildren<MeshFilter>(true);
            for (var j = 0; j < meshFilters.Length; j++)
            {
                var mesh = meshFilters[j];
                var combineInstance = new CombineInstance();
                var meshRenderer = mesh.GetComponent<MeshRenderer>();
                var mat = meshRenderer.material;
                combineInstance.mesh = mesh.sharedMesh;
                combineInstance.transform = mesh.transform.localToWorldMatrix;

                // The key is the fan's object name, so fans of the same model wearing the same
                // shirt material merge together. This is a linear search over the groups for every
                // mesh.
                var materialCombined = listMeshsByMaterial.Where(u => u.Item1 == currentFan.name && u.Item2.name == mat.name).FirstOrDefault();

                if (materialCombined != null)
                {
                    materialCombined.Item3.Add(combineInstance);
                    materialCombined.Item4.Add(currentFan);
                }
                else
                {
                    listMeshsByMaterial.Add(new Tuple<string, Material, List<CombineInstance>, List<GameObject>>(currentFan.name, mat, new List<CombineInstance> { combineInstance }, new List<GameObject>() { currentFan }));
                }
            }
        }

        var instances = new CombineInstance[listMeshsByMaterial.Count];
        var materials = new Material[listMeshsByMaterial.Count];

        for (int i = 0; i < listMeshsByMaterial.Count; i++)
        {
            if (listMeshsByMaterial[i].Item3.Count > 1)
            {
                var combinedMesh = new Mesh();
                // mergeSubMeshes true gives a single submesh, drawn with the group's single
                // material.
                combinedMesh.CombineMeshes(listMeshsByMaterial[i].Item3.ToArray(), true);

                var fans = new GameObject();
                fans.name = "FansCombined_" + listMeshsByMaterial[i].Item1 + "_" + listMeshsByMaterial[i].Item2.name;
                fans.transform.SetParent(parent.transform);

                var meshFilter = fans.AddComponent<MeshFilter>();
                meshFilter.sharedMesh = combinedMesh;
                var meshRenderer = fans.AddComponent<MeshRenderer>();
                meshRenderer.material = listMeshsByMaterial[i].Item2;

                GameController.This.Prefabs.DestroyPooledObjects(listMeshsByMaterial[i].Item4);
            }
        }
    }

    /// <summary>
    /// Returns every billboard to the first ad and clears any running transition. _currentAd 0
    /// gives (-5 + 1) × VALUE_BILLBOARD_OFFSET = -4 × VALUE_BILLBOARD_OFFSET.
    /// </summary>
    public void ResetBillboards()
    {
        _currentAd = 0;
        _areBillboardsChanging = false;
        foreach (var billboard in Billboards)
        {
            SetOffsetAd(billboard, (-5 + (_currentAd + 1)) * VALUE_BILLBOARD_OFFSET);
        }
        if (NB_ADS_BILLBOARD > 1)
        {
            _offsetToReach = -0.3628f;
        }
    }

    private void SetOffsetAd(Material billboard, float value)
    {
        // UpdateBillboards reads this shader property back from the first billboard.
        billboard.SetFloat("_AdOffset", value);
    }

    /// <summary>
    /// Alternates between a 5 second wait and a scroll to the next ad; errors are logged and the
    /// frame is skipped.
    /// </summary>
    private void UpdateBillboards()
    {
        try
        {
            if (Options_Memoire.Params.AreBillboardsAnimated && Billboards != null && Billboards.Length > 0)
            {
                if (_areBillboardsChanging)
                {
                    // True when the next ad wraps to index 0; with NB_ADS_BILLBOARD 3 and
                    // _currentAd 2, (2 + 1) % 3 = 0.
                    bool isFirst = (_currentAd + 1) % NB_ADS_BILLBOARD == 0;

                    // All billboards share one offset, read from Billboards[0] and stepped by
                    // VITESSE_CHANGE_BILLBOARD on each call.
                    var value = Billboards[0].GetFloat("_AdOffset") + VITESSE_CHANGE_BILLBOARD;
                    if (value > _offsetToReach)
                    {
                        // Once past the target, the offset snaps to the target, or to a fixed
                        // start offset when wrapping to the first ad; the scroll then stops and
                        // _currentAd advances modulo the ad count.
                        value = isFirst ? -0.4535f : _offsetToReach;
                        _areBillboardsChanging = false;
                        _currentAd = (_currentAd + 1) % NB_ADS_BILLBOARD;
                    }
                    foreach (var billboard in Billboards)
                    {
                        SetOffsetAd(billboard, value);
                    }
                }
                else
                {
                    // The wait counts calls, not real time: 5 s is reached after 5 /
                    // fixedDeltaTime calls, e.g. 250 calls at 0.02 s.
                    _currentWaitBillboard += Time.fixedDeltaTime;
                    if (_currentWaitBillboard >= 5)
                    {
                        // The target for the next ad is (-5 + (_currentAd + 1)) ×
                        // VALUE_BILLBOARD_OFFSET; with _currentAd 1 this gives -3 ×
                        // VALUE_BILLBOARD_OFFSET.
                        _offsetToReach = (-5 + (_currentAd + 1)) * VALUE_BILLBOARD_OFFSET;
                        _areBillboardsChanging = true;
                        _currentWaitBillboard = 0f;
                    }
                }
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + ">" + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Empties the shirt material list that GetColorForFan indexes, so it must be filled again
    /// before fans are created, and drops the game, competition and arena data.
    /// </summary>
    public void ClearGame()
    {
        materials_Tshirt_Fans.Clear();

        _game = null;
        _competition = null;
        _arenaDatas = null;
    }

    /// <summary>
    /// Returns each non-null player, referee, coach and ball to the pool, then nulls the
    /// collections so a repeated call does nothing. Players holds nested collections.
    /// </summary>
    public void ClearHumansAndBallsFromArena()
    {
        if (Players != null)
        {
            foreach (var l in Players)
                foreach (var player in l)
                {
                    if (player != null)
                    {
                        GameController.This.Prefabs.DestroyPooledObject(player.gameObject);
                    }
                }

            Players = null;
        }

        if (Referees != null)
        {
            foreach (var referee in Referees)
                if (referee != null)
                {
                    GameController.This.Prefabs.DestroyPooledObject(referee.gameObject);
                }

            Referees = null;
        }

        if (Coachs != null)
        {
            foreach (var coach in Coachs)
                if (coach != null)
                {
                    GameController.This.Prefabs.DestroyPooledObject(coach.gameObject);
                }

            Coachs = null;
        }

        if (Ball != null)
        {
            GameController.This.Prefabs.DestroyPooledObject(Ball.gameObject);
            Ball = null;
        }
    }

    public void ClearStandsAndFans()
    {
        try
        {
            // Within each stand, pooled objects inside a child are released first, then the child
            // itself; an exception stops the remaining stands and is logged.
            foreach (var y in Stands)
            {
                foreach (Transform x in y.transform)
                {
                    GameController.This.Prefabs.FindAndDestroyPooledObjects(x.gameObject);
                    GameController.This.Prefabs.DestroyPooledObject(x.gameObject);
                }
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, GetType() + ">" + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void SetCameraIn2DMode()
    {

    }

    #endregion


    /// <summary>
    /// Sends the shot-clock value to both baskets; each one skips redrawing when the value is
    /// unchanged.
    /// </summary>
    public void SetClockPossession(int nb)
    {
        Basket1.SetClockPossession(nb);
        Basket2.SetClockPossession(nb);
    }
}
