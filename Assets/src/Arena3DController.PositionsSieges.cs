/*
 * Computes where the seats of a placed stand go. Given the stand's pool type and its GameObject,
 * GetPositionsFromStands returns one entry per seat, pairing a world position with an optional
 * Euler rotation. Straight rows of 1, 2, 3, 4, 5, 14 or 20 seats are laid out along world x or y,
 * depending on the stand's z angle, and every entry in a straight row carries the caller's
 * rotationSeats. The rounded ten-seat type instead yields a fixed arc, where each seat has its own
 * rotation. Seats and Benches of the same size share one branch, and any type or angle without a
 * branch yields an empty list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class Arena3DController : MonoBehaviour
{
    /// <summary>
    /// Each offset is a fixed number of world units added to stands.transform.position along world
    /// x and y, so the stand's scale plays no part. The z coordinate is always copied unchanged
    /// from the stand. The tuple's second item is the rotation to give the seat: rotationSeats for
    /// straight rows, which is null unless the caller passes one, or a per-seat Euler angle for the
    /// rounded type.
    /// </summary>
    public List<Tuple<Vector3, Vector3?>> GetPositionsFromStands(ObjectPoolItem.PoolObjectType type, GameObject stands, Vector3? rotationSeats = null)
    {
        // Starts empty and stays empty when the type has no case below, or when angleZ matches
        // none of the tested multiples of 90.
        List<Tuple<Vector3, Vector3?>> positions = new List<Tuple<Vector3, Vector3?>>();

        // Each branch compares localEulerAngles.z against multiples of 90, once rounded to the
        // whole degree and brought into 0..359, since it can read back from the rotation a tiny
        // fraction off (90.00002 for 90). Only stands turned by a right angle produce seats, and
        // each angle is tested in both its positive and negative form.
        float angleZ = Mathf.RoundToInt(stands.transform.localEulerAngles.z) % 360;
        // Across the four angle branches of a case, the seats are listed starting from the +x, +y,
        // -x or -y end for angles 0, 90, 180 and 270 respectively. That is the angle-0 order
        // turned with the stand, so index i refers to the same seat of the stand at every angle.
        switch (type)
        {
            // A single seat has a separate hand-set offset for each angle, not one offset turned.
            // At 0 it lands 0.255 right of and 0.054 above the stand; at 180 it lands 0.247 left
            // of and 0.021 below it.
            case ObjectPoolItem.PoolObjectType.Seats1:
            case ObjectPoolItem.PoolObjectType.Benches1:
                if (angleZ == 0)
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 0.255f, stands.transform.position.y + 0.054f, stands.transform.position.z), rotationSeats));
                else if (angleZ == 180 || angleZ == -180)
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x - 0.247f, stands.transform.position.y - 0.021f, stands.transform.position.z), rotationSeats));
                else if (angleZ == 90 || angleZ == -270)
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 0.025f, stands.transform.position.y + 0.247f, stands.transform.position.z), rotationSeats));
                else if (angleZ == 270 || angleZ == -90)
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 0.045f, stands.transform.position.y - 0.247f, stands.transform.position.z), rotationSeats));
                break;

            case ObjectPoolItem.PoolObjectType.Seats2:
            case ObjectPoolItem.PoolObjectType.Benches2:
                // In every straight-row case, neighbouring seats are 0.49 apart. At angle 0 the
                // row lies along x with y untouched: i=0 gives x+0.245 and i=1 gives x+0.245-0.49
                // = x-0.245, so the two seats straddle the stand's position.
                if (angleZ == 0)
                {
                    for (int i = 0; i < 2; i++)
                        positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 0.245f - i * 0.49f, stands.transform.position.y, stands.transform.position.z), rotationSeats));
                }
                else if (angleZ == 90 || angleZ == -270)
                {
                    // Turned a quarter, the row lies along y from +0.245 down to -0.245 and moves
                    // 0.059 toward -x. The 90, 180 and 270 branches all step the row 0.059 off its
                    // axis, turned with the stand, while the angle-0 branch leaves y where it is.
                    for (int i = 0; i < 2; i++)
                        positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x - 0.059f, stands.transform.position.y + 0.245f - i * 0.49f, stands.transform.position.z), rotationSeats));
                }
                else if (angleZ == -90 || angleZ == 270)
                {
                    // The row starts at the low end here, y-0.245 then y+0.245, and moves 0.059
                    // toward +x.
                    for (int i = 0; i < 2; i++)
                        positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 0.059f, stands.transform.position.y - 0.245f + i * 0.49f, stands.transform.position.z), rotationSeats));
                }
                else if (angleZ == 180 || angleZ == -180)
                {
                    // The half turn mirrors angle 0: x runs from -0.245 up to +0.245, and y is
                    // lowered by 0.059.
                    for (int i = 0; i < 2; i++)
                        positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x - 0.245f + i * 0.49f, stands.transform.position.y - 0.059f, stands.transform.position.z), rotationSeats));
                }
                break;

            case ObjectPoolItem.PoolObjectType.Seats3:
            case ObjectPoolItem.PoolObjectType.Benches3:
                if (angleZ == 0)
                {
                    // The start offset 0.49 equals two half-spacings, so three seats land at
                    // +0.49, 0 and -0.49, and the middle seat sits on the stand's position.
                    for (int i = 0; i < 3; i++)
                        positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 0.49f - i * 0.49f, stands.transform.position.y, stands.transform.position.z), rotationSeats));
                }
                else if (angleZ == 90 || angleZ == -270)
                {
                    // The same three offsets are applied along y, with the 0.059 shift to -x that
                    // every quarter-turn row uses.
                    for (int i = 0; i < 3; i++)
                        positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x - 0.059f, stands.transform.position.y + 0.49f - i * 0.49f, stands.transform.position.z), rotationSeats));
                }
                else if (angleZ == -90 || angleZ == 270)
                {
                    for (int i = 0; i < 3; i++)
                        positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 0.059f, stands.transform.position.y - 0.49f + i * 0.49f, stands.transform.position.z), rotationSeats));
                }
                else if (angleZ == 180 || angleZ == -180)
                {
                    for (int i = 0; i < 3; i++)
                        positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x - 0.49f + i * 0.49f, stands.transform.position.y - 0.059f, stands.transform.position.z), rotationSeats));
                }
                break;

            case ObjectPoolItem.PoolObjectType.Seats4:
            case ObjectPoolItem.PoolObjectType.Benches4:
                if (angleZ == 0)
                {
                    // The start offset 0.735 equals three half-spacings, so the four seats land at
                    // +0.735, +0.245, -0.245 and -0.735.
                    for (int i = 0; i < 4; i++)
                        positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 0.735f - i * 0.49f, stands.transform.position.y, stands.transform.position.z), rotationSeats));
                }
                else if (angleZ == 90 || angleZ == -270)
                {
                    for (int i = 0; i < 4; i++)
                        positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x - 0.059f, stands.transform.position.y + 0.735f - i * 0.49f, stands.transform.position.z), rotationSeats));
                }
                else if (angleZ == -90 || angleZ == 270)
                {
                    for (int i = 0; i < 4; i++)
                        positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 0.059f, stands.transform.position.y - 0.735f + i * 0.49f, stands.transform.position.z), rotationSeats));
                }
                else if (angleZ == 180 || angleZ == -180)
                {
                    for (int i = 0; i < 4; i++)
                        positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x - 0.735f + i * 0.49f, stands.transform.position.y - 0.059f, stands.transform.position.z), rotationSeats));
                }
                break;

            case ObjectPoolItem.PoolObjectType.Seats5:
            case ObjectPoolItem.PoolObjectType.Benches5:
                if (angleZ == 0)
                {
                    // Starting at 0.987 and stepping by 0.49, the five seats land at +0.987,
                    // +0.497, +0.007, -0.483 and -0.973. The three turned branches reuse 0.987
                    // with their own axis and sign.
                    for (int i = 0; i < 5; i++)
                        positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 0.987f - i * 0.49f, stands.transform.position.y, stands.transform.position.z), rotationSeats));
                }
                else if (angleZ == 90 || angleZ == -270)
                {
                    for (int i = 0; i < 5; i++)
                        positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x - 0.059f, stands.transform.position.y + 0.987f - i * 0.49f, stands.transform.position.z), rotationSeats));
                }
                else if (angleZ == -90 || angleZ == 270)
                {
                    for (int i = 0; i < 5; i++)
                        positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 0.059f, stands.transform.position.y - 0.987f + i * 0.49f, stands.transform.position.z), rotationSeats));
                }
                else if (angleZ == 180 || angleZ == -180)
                {
                    for (int i = 0; i < 5; i++)
                        positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x - 0.987f + i * 0.49f, stands.transform.position.y - 0.059f, stands.transform.position.z), rotationSeats));
                }
                break;

            case ObjectPoolItem.PoolObjectType.Seats14:
            case ObjectPoolItem.PoolObjectType.Benches14:
                if (angleZ == 0)
                {
                    // The last of the fourteen seats lands at 3.218 - 13×0.49 = -3.152, so the row
                    // runs from x+3.218 to x-3.152.
                    for (int i = 0; i < 14; i++)
                        positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 3.218f - i * 0.49f, stands.transform.position.y, stands.transform.position.z), rotationSeats));
                }
                else if (angleZ == 90 || angleZ == -270)
                {
                    for (int i = 0; i < 14; i++)
                        positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x - 0.059f, stands.transform.position.y + 3.218f - i * 0.49f, stands.transform.position.z), rotationSeats));
                }
                else if (angleZ == -90 || angleZ == 270)
                {
                    for (int i = 0; i < 14; i++)
                        positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 0.059f, stands.transform.position.y - 3.218f + i * 0.49f, stands.transform.position.z), rotationSeats));
                }
                else if (angleZ == 180 || angleZ == -180)
                {
                    for (int i = 0; i < 14; i++)
                        positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x - 3.218f + i * 0.49f, stands.transform.position.y - 0.059f, stands.transform.position.z), rotationSeats));
                }
                break;

            case ObjectPoolItem.PoolObjectType.Seats20:
            case ObjectPoolItem.PoolObjectType.Benches20:
                if (angleZ == 0)
                {
                    // The last of the twenty seats lands at 4.679 - 19×0.49 = -4.631, so the row
                    // runs from x+4.679 to x-4.631. This is the longest straight row the method
                    // handles.
                    for (int i = 0; i < 20; i++)
                        positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 4.679f - i * 0.49f, stands.transform.position.y, stands.transform.position.z), rotationSeats));
                }
                else if (angleZ == 90 || angleZ == -270)
                {
                    for (int i = 0; i < 20; i++)
                        positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x - 0.059f, stands.transform.position.y + 4.679f - i * 0.49f, stands.transform.position.z), rotationSeats));
                }
                else if (angleZ == -90 || angleZ == 270)
                {
                    for (int i = 0; i < 20; i++)
                        positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 0.059f, stands.transform.position.y - 4.679f + i * 0.49f, stands.transform.position.z), rotationSeats));
                }
                else if (angleZ == 180 || angleZ == -180)
                {
                    for (int i = 0; i < 20; i++)
                        positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x - 4.679f + i * 0.49f, stands.transform.position.y - 0.059f, stands.transform.position.z), rotationSeats));
                }
                break;
            // Ten seats follow a curve instead of a line. rotationSeats is not used here: each
            // entry carries its own z rotation, and consecutive seats differ by 10 degrees. Each
            // turned branch is the angle-0 table rotated about the stand by angleZ, with the same
            // angleZ added to every seat's rotation.
            case ObjectPoolItem.PoolObjectType.SeatsRounded10:
            case ObjectPoolItem.PoolObjectType.BenchesRounded10:
                // This test also accepts -360. The quarter-turn branch below matches 90 only,
                // while the half-turn and three-quarter-turn branches accept both signs.
                if (angleZ == 0 || angleZ == -360)
                {
                    // The arc starts 3.042 right of and 0.238 below the stand, with the seat at
                    // -90. The seats then climb and move left, ending at (+0.23, +2.787) with
                    // rotation 0.
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 3.042f, stands.transform.position.y + -0.238f, stands.transform.position.z), new Vector3(0, 0, -90)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 2.991f, stands.transform.position.y + 0.292f, stands.transform.position.z), new Vector3(0, 0, -80)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 2.842f, stands.transform.position.y + 0.791f, stands.transform.position.z), new Vector3(0, 0, -70)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 2.62f, stands.transform.position.y + 1.288f, stands.transform.position.z), new Vector3(0, 0, -60)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 2.366f, stands.transform.position.y + 1.69f, stands.transform.position.z), new Vector3(0, 0, -50)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 2.024f, stands.transform.position.y + 2.068f, stands.transform.position.z), new Vector3(0, 0, -40)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 1.7f, stands.transform.position.y + 2.363f, stands.transform.position.z), new Vector3(0, 0, -30)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 1.155f, stands.transform.position.y + 2.566f, stands.transform.position.z), new Vector3(0, 0, -20)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 0.71f, stands.transform.position.y + 2.704f, stands.transform.position.z), new Vector3(0, 0, -10)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 0.23f, stands.transform.position.y + 2.787f, stands.transform.position.z), new Vector3(0, 0, 0)));
                }
                else if (angleZ == 90)
                {
                    // Each angle-0 offset (dx, dy) becomes (-dy, dx). The first seat (3.042,
                    // -0.238) moves to (0.238, 3.042), and its rotation goes from -90 to 0, so
                    // this arc runs from 0 to 90 degrees.
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 0.238f, stands.transform.position.y + 3.042f, stands.transform.position.z), new Vector3(0, 0, 0)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + -0.292f, stands.transform.position.y + 2.991f, stands.transform.position.z), new Vector3(0, 0, 10)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + -0.791f, stands.transform.position.y + 2.842f, stands.transform.position.z), new Vector3(0, 0, 20)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + -1.288f, stands.transform.position.y + 2.62f, stands.transform.position.z), new Vector3(0, 0, 30)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + -1.69f, stands.transform.position.y + 2.366f, stands.transform.position.z), new Vector3(0, 0, 40)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + -2.068f, stands.transform.position.y + 2.024f, stands.transform.position.z), new Vector3(0, 0, 50)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + -2.363f, stands.transform.position.y + 1.7f, stands.transform.position.z), new Vector3(0, 0, 60)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + -2.566f, stands.transform.position.y + 1.155f, stands.transform.position.z), new Vector3(0, 0, 70)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + -2.704f, stands.transform.position.y + 0.71f, stands.transform.position.z), new Vector3(0, 0, 80)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + -2.787f, stands.transform.position.y + 0.23f, stands.transform.position.z), new Vector3(0, 0, 90)));
                }
                else if (angleZ == 180 || angleZ == -180)
                {
                    // A half turn negates both offsets, so the first seat's (3.042, -0.238)
                    // becomes (-3.042, +0.238), which is written here as y - -0.238. The rotations
                    // run from 90 to 180.
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x - 3.042f, stands.transform.position.y - -0.238f, stands.transform.position.z), new Vector3(0, 0, 90)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x - 2.991f, stands.transform.position.y - 0.292f, stands.transform.position.z), new Vector3(0, 0, 100)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x - 2.842f, stands.transform.position.y - 0.791f, stands.transform.position.z), new Vector3(0, 0, 110)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x - 2.62f, stands.transform.position.y - 1.288f, stands.transform.position.z), new Vector3(0, 0, 120)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x - 2.366f, stands.transform.position.y - 1.69f, stands.transform.position.z), new Vector3(0, 0, 130)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x - 2.024f, stands.transform.position.y - 2.068f, stands.transform.position.z), new Vector3(0, 0, 140)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x - 1.7f, stands.transform.position.y - 2.363f, stands.transform.position.z), new Vector3(0, 0, 150)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x - 1.155f, stands.transform.position.y - 2.566f, stands.transform.position.z), new Vector3(0, 0, 160)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x - 0.71f, stands.transform.position.y - 2.704f, stands.transform.position.z), new Vector3(0, 0, 170)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x - 0.23f, stands.transform.position.y - 2.787f, stands.transform.position.z), new Vector3(0, 0, 180)));
                }
                else if (angleZ == -90 || angleZ == 270)
                {
                    // Each angle-0 offset (dx, dy) becomes (dy, -dx), so the first seat goes to
                    // (-0.238, -3.042). The rotations run from 180 up to 270 and are written as
                    // values above 180, not as negative angles.
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + -0.238f, stands.transform.position.y - 3.042f, stands.transform.position.z), new Vector3(0, 0, 180)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 0.292f, stands.transform.position.y - 2.991f, stands.transform.position.z), new Vector3(0, 0, 190)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 0.791f, stands.transform.position.y - 2.842f, stands.transform.position.z), new Vector3(0, 0, 200)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 1.288f, stands.transform.position.y - 2.62f, stands.transform.position.z), new Vector3(0, 0, 210)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 1.69f, stands.transform.position.y - 2.366f, stands.transform.position.z), new Vector3(0, 0, 220)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 2.068f, stands.transform.position.y - 2.024f, stands.transform.position.z), new Vector3(0, 0, 230)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 2.363f, stands.transform.position.y - 1.7f, stands.transform.position.z), new Vector3(0, 0, 240)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 2.566f, stands.transform.position.y - 1.155f, stands.transform.position.z), new Vector3(0, 0, 250)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 2.704f, stands.transform.position.y - 0.71f, stands.transform.position.z), new Vector3(0, 0, 260)));
                    positions.Add(new Tuple<Vector3, Vector3?>(new Vector3(stands.transform.position.x + 2.787f, stands.transform.position.y - 0.23f, stands.transform.position.z), new Vector3(0, 0, 270)));
                }
                break;
        }

        // The caller gets the list built in this call. Entries for straight rows all share the
        // single rotationSeats value passed in.
        return positions;
    }
}
