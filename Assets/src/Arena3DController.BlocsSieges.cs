/*
 * Picks a seat or bench prefab type from a quality level and places one instance to learn where
 * its seats sit. Each AddSeatN maps quality to a pool type for one seat count and passes it to
 * AddSeats. AddSeats takes an instance from the pool, positions and rotates it, and reads seat
 * positions through GetPositionsFromStands. With pooled stands the instance is only measured and
 * then passed to DestroyPooledObject. Otherwise it stays under the row object and gets the seat
 * material on its "top" child.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Arena3DController : MonoBehaviour
{


    private List<Tuple<Vector3, Vector3?>> AddSeat3(Vector3 position, Vector3 rotationSeats, GameObject parent_Row1, int quality, Material seatsMaterial, bool shouldWeUsePooledStands)
    {
        // Quality 0 selects the bench variant, and 1 and 2 both select the seat variant. Any other
        // value keeps this Seats3 default, so quality 3 still yields Seats3.
        ObjectPoolItem.PoolObjectType typeSeats = ObjectPoolItem.PoolObjectType.Seats3;

        switch (quality)
        {
            case 0:
                typeSeats = ObjectPoolItem.PoolObjectType.Benches3;
                break;
            case 1:
                typeSeats = ObjectPoolItem.PoolObjectType.Seats3;
                break;
            case 2:
                typeSeats = ObjectPoolItem.PoolObjectType.Seats3;
                break;
        }

        return AddSeats(position, rotationSeats, parent_Row1, quality, seatsMaterial, 
            typeSeats, shouldWeUsePooledStands);
    }


    private List<Tuple<Vector3, Vector3?>> AddSeat4(Vector3 position, Vector3 rotationSeats, GameObject parent_Row1, int quality, Material seatsMaterial, bool shouldWeUsePooledStands)
    {
        // Quality outside 0 to 2 keeps Seats3 here, not Seats4, because the switch has no default
        // branch. The same pattern holds in AddSeat5, AddSeat2, AddSeat14, AddSeat1 and AddSeat20.
        ObjectPoolItem.PoolObjectType typeSeats = ObjectPoolItem.PoolObjectType.Seats3;


        switch (quality)
        {
            case 0:
                typeSeats = ObjectPoolItem.PoolObjectType.Benches4;
                break;
            case 1:
                typeSeats = ObjectPoolItem.PoolObjectType.Seats4;
                break;
            case 2:
                typeSeats = ObjectPoolItem.PoolObjectType.Seats4;
                break;
        }



        return AddSeats(position, rotationSeats, parent_Row1, quality, seatsMaterial, 
            typeSeats, shouldWeUsePooledStands);
    }

    private List<Tuple<Vector3, Vector3?>> AddSeat5(Vector3 position, Vector3 rotationSeats, GameObject parent_Row1, int quality, Material seatsMaterial, bool shouldWeUsePooledStands)
    {
        ObjectPoolItem.PoolObjectType typeSeats = ObjectPoolItem.PoolObjectType.Seats3;


        switch (quality)
        {
            case 0:
                typeSeats = ObjectPoolItem.PoolObjectType.Benches5;
                break;
            case 1:
                typeSeats = ObjectPoolItem.PoolObjectType.Seats5;
                break;
            case 2:
                typeSeats = ObjectPoolItem.PoolObjectType.Seats5;
                break;
        }



        return AddSeats(position, rotationSeats, parent_Row1, quality, seatsMaterial, 
            typeSeats, shouldWeUsePooledStands);
    }


    private List<Tuple<Vector3, Vector3?>> AddSeat2(Vector3 position, Vector3 rotationSeats, GameObject parent_Row1, int quality, Material seatsMaterial, bool shouldWeUsePooledStands)
    {
        ObjectPoolItem.PoolObjectType typeSeats = ObjectPoolItem.PoolObjectType.Seats3;

        switch (quality)
        {
            case 0:
                typeSeats = ObjectPoolItem.PoolObjectType.Benches2;
                break;
            case 1:
                typeSeats = ObjectPoolItem.PoolObjectType.Seats2;
                break;
            case 2:
                typeSeats = ObjectPoolItem.PoolObjectType.Seats2;
                break;
        }



        return AddSeats(position, rotationSeats, parent_Row1, quality, seatsMaterial, 
            typeSeats, shouldWeUsePooledStands);
    }


    /// <summary>
    /// Follows the same quality mapping as the other AddSeatN methods, with the Benches14 and
    /// Seats14 pool types.
    /// </summary>
    private List<Tuple<Vector3, Vector3?>> AddSeat14(Vector3 position, Vector3 rotationSeats, GameObject parent_Row1, int quality, Material seatsMaterial, bool shouldWeUsePooledStands)
    {
        ObjectPoolItem.PoolObjectType typeSeats = ObjectPoolItem.PoolObjectType.Seats3;


        switch (quality)
        {
            case 0:
                typeSeats = ObjectPoolItem.PoolObjectType.Benches14;
                break;
            case 1:
                typeSeats = ObjectPoolItem.PoolObjectType.Seats14;
                break;
            case 2:
                typeSeats = ObjectPoolItem.PoolObjectType.Seats14;
                break;
        }


        return AddSeats(position, rotationSeats, parent_Row1, quality, seatsMaterial, 
            typeSeats, shouldWeUsePooledStands);
    }

    private List<Tuple<Vector3, Vector3?>> AddSeat1(Vector3 position, Vector3 rotationSeats, GameObject parent_Row1, int quality, Material seatsMaterial, bool shouldWeUsePooledStands)
    {
        ObjectPoolItem.PoolObjectType typeSeats = ObjectPoolItem.PoolObjectType.Seats3;


        switch (quality)
        {
            case 0:
                typeSeats = ObjectPoolItem.PoolObjectType.Benches1;
                break;
            case 1:
                typeSeats = ObjectPoolItem.PoolObjectType.Seats1;
                break;
            case 2:
                typeSeats = ObjectPoolItem.PoolObjectType.Seats1;
                break;
        }



        return AddSeats(position, rotationSeats, parent_Row1, quality, seatsMaterial, 
            typeSeats, shouldWeUsePooledStands);
    }



    /// <summary>
    /// Follows the same quality mapping, with the Benches20 and Seats20 pool types.
    /// </summary>
    private List<Tuple<Vector3, Vector3?>> AddSeat20(Vector3 position, Vector3 rotationSeats, GameObject parent_Row1, int quality, Material seatsMaterial, bool shouldWeUsePooledStands)
    {
        ObjectPoolItem.PoolObjectType typeSeats = ObjectPoolItem.PoolObjectType.Seats3;


        switch (quality)
        {
            case 0:
                typeSeats = ObjectPoolItem.PoolObjectType.Benches20;
                break;
            case 1:
                typeSeats = ObjectPoolItem.PoolObjectType.Seats20;
                break;
            case 2:
                typeSeats = ObjectPoolItem.PoolObjectType.Seats20;
                break;
        }


        return AddSeats(position, rotationSeats, parent_Row1, quality, seatsMaterial, 
            typeSeats, shouldWeUsePooledStands);
    }

    /// <summary>
    /// All AddSeatN methods funnel here, and the returned list comes straight from
    /// GetPositionsFromStands. Quality and seatsMaterial only matter for styling. Quality is not
    /// read here beyond being passed in.
    /// </summary>
    private List<Tuple<Vector3, Vector3?>> AddSeats(Vector3 position, Vector3 rotationSeats, GameObject parent_Row1, int quality, Material seatsMaterial, ObjectPoolItem.PoolObjectType typeSeats, bool shouldWeUsePooledStands)
    {
        // The instance always comes from the pool, even when it will be released again a few lines
        // later.
        GameObject newSeats = GameController.This.Prefabs.GetPooledObject(typeSeats);

        if (!shouldWeUsePooledStands)
        {
            // Parenting is skipped on the pooled path because that instance is not kept. Passing
            // false keeps its local transform values instead of preserving its world placement.
            newSeats.transform.SetParent(parent_Row1.transform, false);
        }
        // Position is assigned after parenting in world space, so the instance lands exactly at
        // the given position whatever the parent's transform. Rotation, by contrast, is local and
        // is therefore relative to the row object when parented.
        newSeats.transform.position = position;
        newSeats.transform.localEulerAngles = rotationSeats;

        // Positions must be read while the instance is still placed and rotated. On the pooled
        // path it is released right after, so moving this call below the release would measure a
        // released object.
        var positions = GetPositionsFromStands(typeSeats, newSeats, rotationSeats);

        if (!shouldWeUsePooledStands)
        {
            // Find searches only direct children named "top". If no such child exists, the
            // material is not applied and nothing else changes.
            var top = newSeats.transform.Find("top");
            if (top != null)
                top.GetComponent<MeshRenderer>().material = seatsMaterial;
        }
        else
        {
            // On this path the instance exists only to compute seat positions. Nothing is parented
            // or recoloured before it is released.
            GameController.This.Prefabs.DestroyPooledObject(newSeats);
        }




        // Each tuple pairs a position with an optional second vector, as produced by
        // GetPositionsFromStands.
        return positions;
    }
}
