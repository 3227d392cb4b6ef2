/*
 * Computes the seat layout of one row of stand seating and returns whatever the seat-block helpers
 * produce for it. CreateSeatsCornerRight first derives a seat count from the row index, a
 * left/right flag and a second-ring flag. A switch on that count then picks a fixed sequence of
 * AddSeat1, AddSeat2, AddSeat3, AddSeat4, AddSeat5, AddSeat14 and AddSeat20 calls, and gives each
 * call a base coordinate plus a hard-coded offset. The base coordinates and the second-ring
 * spacing come from fields declared elsewhere in the partial class, so those fields must hold
 * their values before the call. Every helper result is appended in call order to one list, and
 * that list is returned even when an exception ends the work early.
 */
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Arena3DController : MonoBehaviour
{
    /// <summary>
    /// Builds the entries for a single row. row sets both the seat count and how far the row sits
    /// from its base coordinate; row 0 sits exactly on the base. isRightSeats chooses which axis
    /// the row runs along, and isSecondCouronne moves the row to the outer ring. parent_Row1,
    /// rotationSeatsRight, qualitySeats, seatsMaterial and shouldWeUsePooledStands are passed
    /// unchanged to every helper call in both branches. zDifferenceBetween2Rows scales the per-row
    /// Z step. differenceBetween2Rows_Y scales the in-plane per-row step, which is applied to Y on
    /// the right side and to X on the left side.
    /// </summary>
    private IEnumerable<Tuple<Vector3, Vector3?>> CreateSeatsCornerRight(int row, bool isWest, bool isSouth, float coefficientEast, float coefficientSouth,
            GameObject parent_Row1,
            Vector3 rotationSeatsRight, float zDifferenceBetween2Rows, float differenceBetween2Rows_Y, int qualitySeats, Material seatsMaterial,
            bool isRightSeats, bool isSecondCouronne, bool shouldWeUsePooledStands)
    {
        // Declared outside the try block so that whatever the helpers appended before an exception
        // is still returned at the end. Entries keep the order of the calls. Within each case that
        // order runs from the block at the base coordinate to the block with the largest offset,
        // because every case lists its offsets in ascending order.
        var tupleSeatPositionAndRotationList = new List<Tuple<Vector3, Vector3?>>();
        // Everything from the seat-count arithmetic to the last helper call runs inside this
        // block. Any exception, including one thrown inside a helper, is therefore handled by the
        // catch at the end and not passed on to the caller.
        try
        {
            var seats = row + 3;
            // gap_X and gap_Z stay 0 for the whole method, yet they are added into every position
            // below. A non-zero value would shift every block of the row by the same amount: gap_X
            // moves blocks along X in both branches, and gap_Z moves the Y of right rows and the Y
            // base of left blocks.
            var gap_X = 0f;
            var gap_Z = 0f;

            // Defaults taken from the right-hand field set. Both isRightSeats branches below
            // assign corner_Y and each per-block base X again, so the values that reach the
            // position maths are the ones chosen in those branches.
            var corner_Y = Corner_Right_Seat_Position_Y_SW;
            var y_supplementary = 0.0f;

            // One base X per opening block size. In the right branch, each case reads seat3_X,
            // seat4_X, seat5_X, seat14_X or seat20_X according to which helper it calls first.
            // Every later block in that case is placed at that same base plus a fixed offset, so
            // changing one base field moves every case that opens with that block size.
            var corner_X = Corner_Right_Seat_Position_2_X_SW;
            var seat3_X = Corner_Right_Seat_Position_3_X_SW;
            var seat4_X = Corner_Right_Seat_Position_4_X_SW;
            var seat5_X = Corner_Right_Seat_Position_5_X_SW;
            var seat14_X = Corner_Right_Seat_Position_14_X_SW;
            var seat20_X = Corner_Right_Seat_Position_20_X_SW;

            // Right side. The seat count is row + 3, plus one extra seat for every full four rows.
            // A row therefore gains one seat over the row before it, and two seats at every row
            // that is a multiple of four.
            if (isRightSeats)
            {
                corner_Y = Corner_Right_Seat_Position_Y_SW;

                corner_X = Corner_Right_Seat_Position_2_X_SW;
                seat3_X = Corner_Right_Seat_Position_3_X_SW;
                seat4_X = Corner_Right_Seat_Position_4_X_SW;
                seat5_X = Corner_Right_Seat_Position_5_X_SW;
                seat14_X = Corner_Right_Seat_Position_14_X_SW;
                seat20_X = Corner_Right_Seat_Position_20_X_SW;

                seats = row + 3;
                // Math.Floor on a double division rounds toward negative infinity. Row 7 gives 7 /
                // 4 = 1.75, floored to 1, so the right-side count is 7 + 3 + 1 = 11. Row 8 gives
                // exactly 2 and a count of 13. This is why counts jump by two at each multiple of
                // four: row 3 gives 6 and row 4 gives 8.
                var extraSeats = Convert.ToInt32(Math.Floor(row / 4d));
                seats += extraSeats;
            }
            else
            {
                corner_Y = Corner_Left_Seat_Position_2_Y_SW;

                // Left side. corner_X is the value the left branch steps by row to get each row's
                // X. The start of each block along Y is not taken from these locals: the switch
                // reads the Corner_Left_Seat_Position_*_Y_SW fields directly.
                corner_X = Corner_Left_Seat_Position_X_SW;
                seat3_X = Corner_Left_Seat_Position_X_SW;
                seat4_X = Corner_Left_Seat_Position_X_SW;
                seat5_X = Corner_Left_Seat_Position_X_SW;
                seat14_X = Corner_Left_Seat_Position_X_SW;
                seat20_X = Corner_Left_Seat_Position_X_SW;

                // The left side starts one seat higher than the right for the same row. Row 5
                // gives 5 + 4 + 1 = 10 here, against 9 on the right, so equal rows on the two
                // sides fall into different cases of their switches.
                seats = row + 4;
                var extraSeats = Convert.ToInt32(Math.Floor(row / 4d));
                seats += extraSeats;
            }

            // Second ring. The Z coordinate gets a fixed lift, and the counts restart at row + 40
            // on the right or row + 41 on the left, before the same four-row bonus is added. For
            // the same row and side that is 37 seats more than the first ring. The count
            // assignments here replace the ones made just above.
            if (isSecondCouronne)
            {
                // Despite its name, this value is added only to the Z coordinate, in the
                // rowPosition_Z computation. It stays 0 for the first ring.
                y_supplementary = 4.510f;

                if (isRightSeats)
                {
                    // On the right, rows step along Y from corner_Y, so the ring spacing
                    // ecartSecondCouronne is added to that base. The right branch places its
                    // blocks from the seatN_X bases, so their X does not change with the ring.
                    corner_Y += ecartSecondCouronne;
                    // Example: row 2 of the second ring on the right gives 2 + 40 + 0 = 42 seats,
                    // handled by the shared 42/43 case. Row 34 gives 34 + 40 + 8 = 82, the highest
                    // count the switch has a case for. Row 35 gives 83, which adds nothing.
                    seats = row + 40;
                    var extraSeats = Convert.ToInt32(Math.Floor(row / 4d));
                    seats += extraSeats;
                }
                else
                {
                    // On the left, rows step along X from corner_X, so here the ring spacing moves
                    // corner_X instead of corner_Y. rowPosition_X picks up the shifted value
                    // below.
                    corner_X += ecartSecondCouronne;
                    // Example: row 0 of the left outer ring gives 41 seats. Row 33 gives 33 + 41 +
                    // 8 = 82, and row 34 reaches 83, which no case matches, so that row comes back
                    // empty.
                    seats = row + 41;
                    var extraSeats = Convert.ToInt32(Math.Floor(row / 4d));
                    seats += extraSeats;
                }
            }

            // Z rises linearly with the row and is shared by every block in the row, on both
            // sides. With example values zDifferenceBetween2Rows = 0.5 and row 4, the first ring
            // gives 0.5 × 4 = 2.0 and the second ring gives 2.0 + 4.51 = 6.51.
            var rowPosition_Z = zDifferenceBetween2Rows * row + y_supplementary;

            // The two branches mirror the axes. On the right, a row's Y grows with row and its
            // blocks spread along X from the seatN_X bases. On the left, a row's X grows with row
            // and its blocks spread along Y from the Corner_Left_Seat_Position_*_Y_SW bases. Both
            // branches pass rotationSeatsRight to the helpers.
            if (isRightSeats)
            {
                // differenceBetween2Rows_Y is the per-row step here, and gap_Z is added to this Y
                // value. Example values corner_Y = 10, a step of 0.8 and row 3 give 10 + 0 + 2.4 =
                // 12.4 for every block of the row. In the second ring, corner_Y already includes
                // ecartSecondCouronne.
                var rowPosition_Y = corner_Y + gap_Z + row * differenceBetween2Rows_Y;

                // The switch has no default. A count below 3 or above 82 adds nothing, and the
                // method returns an empty list for that row. Counts from 3 to 82 each map to a
                // fixed list of helper calls, whose X offsets are measured from the base X of the
                // first block. From 42 upward, two or three adjacent counts share one layout.
                switch (seats)
                {
                    // Row 0 of the right first ring gives 0 + 3 + 0 = 3, so the whole row is one
                    // AddSeat3 call at seat3_X.
                    case 3:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat3(new Vector3(seat3_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 1 gives 1 + 3 + 0 = 4. This is a single AddSeat4 call that starts at
                    // seat4_X rather than seat3_X, so each single-block row has its own base
                    // field.
                    case 4:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(seat4_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 2 gives 5: one AddSeat5 at seat5_X. seat5_X is also the base of every
                    // case below that opens with AddSeat5.
                    case 5:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat5_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 3 gives 6: two AddSeat3 calls measured from seat3_X, the second one 1.47
                    // further along X.
                    case 6:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat3(new Vector3(seat3_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat3(new Vector3(seat3_X + gap_X + 1.47f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Layout 4 + 3: AddSeat4 at seat4_X, then AddSeat3 1.96 further along X. This
                    // is the same step that separates the two AddSeat4 calls of case 8.
                    case 7:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(seat4_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat3(new Vector3(seat4_X + gap_X + 1.96f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 4 gives 4 + 3 + 1 = 8, the first count that includes the four-row bonus.
                    // It is laid out as two AddSeat4 calls 1.96 apart, starting at seat4_X.
                    case 8:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(seat4_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(seat4_X + gap_X + 1.96f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 5 gives 9: AddSeat5 at seat5_X, then AddSeat4 2.205 further on. That
                    // step is wider than the 1.96 used after an AddSeat4 block.
                    case 9:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat5_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(seat5_X + gap_X + 2.205f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 6 gives 10: two AddSeat5 calls 2.45 apart, from seat5_X. 2.45 is also
                    // the step between consecutive AddSeat5 blocks in cases 15 and 30.
                    case 10:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat5_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat5_X + gap_X + 2.45f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 7 gives 7 + 3 + 1 = 11: AddSeat5 at seat5_X, then two AddSeat3 blocks at
                    // 2.009 and 3.479. The two AddSeat3 calls sit 1.47 apart, as in case 6.
                    case 11:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat5_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat3(new Vector3(seat5_X + gap_X + 2.009f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat3(new Vector3(seat5_X + gap_X + 3.479f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Layout 4 + 4 + 4: three AddSeat4 calls at equal 1.96 steps from seat4_X, at
                    // offsets 0, 1.96 and 3.92.
                    case 12:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(seat4_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(seat4_X + gap_X + 1.96f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(seat4_X + gap_X + 3.92f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 8 gives 8 + 3 + 2 = 13: AddSeat5 at seat5_X, then AddSeat4 at 2.205 and
                    // again at 4.165. The two AddSeat4 blocks are 1.96 apart.
                    case 13:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat5_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(seat5_X + gap_X + 2.205f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(seat5_X + gap_X + 4.165f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 9 gives 14: a single AddSeat14 call at seat14_X. seat14_X is also the
                    // base for cases 16 to 19, which append one more block after it.
                    case 14:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat14(new Vector3(seat14_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 10 gives 10 + 3 + 2 = 15: three AddSeat5 calls at 0, 2.45 and 4.9 from
                    // seat5_X, not an AddSeat14 plus a smaller block.
                    case 15:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat5_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat5_X + gap_X + 2.45f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat5_X + gap_X + 4.9f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 11 gives 16: AddSeat14 at seat14_X, then AddSeat2 at 3.6750002 further
                    // along X.
                    case 16:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat14(new Vector3(seat14_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat2(new Vector3(seat14_X + gap_X + 3.6750002f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Cases 17 to 19 keep AddSeat14 at seat14_X and change only the trailing block
                    // and its offset: AddSeat3 at 3.92, AddSeat4 at 4.41 or AddSeat5 at 4.655. The
                    // offset grows as the trailing helper's suffix grows. Row 12 gives 12 + 3 + 3
                    // = 18.
                    case 17:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat14(new Vector3(seat14_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat3(new Vector3(seat14_X + gap_X + 3.92f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    case 18:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat14(new Vector3(seat14_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(seat14_X + gap_X + 4.41f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 13 gives 19, the last count laid out from seat14_X. From case 20 on,
                    // every layout on this side opens with AddSeat20 at seat20_X.
                    case 19:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat14(new Vector3(seat14_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat14_X + gap_X + 4.655f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 14 gives 14 + 3 + 3 = 20: a single AddSeat20 call at seat20_X. Every
                    // case from here up to 82 starts with this same call, so changing seat20_X
                    // moves all longer rows together.
                    case 20:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 15 gives 21: AddSeat20, then AddSeat1 at 5.145. Cases 22 to 25 keep the
                    // same opener and append AddSeat2 at 5.3900003, AddSeat3 at 5.635, AddSeat4 at
                    // 5.88 or AddSeat5 at 6.125 instead.
                    case 21:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat1(new Vector3(seat20_X + gap_X + 5.145f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    case 22:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat2(new Vector3(seat20_X + gap_X + 5.3900003f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 16 gives 16 + 3 + 4 = 23: AddSeat20 plus AddSeat3 at 5.635. Row 17 gives
                    // 24 and row 18 gives 25, which the next two cases handle.
                    case 23:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat3(new Vector3(seat20_X + gap_X + 5.635f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    case 24:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(seat20_X + gap_X + 5.88f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    case 25:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 6.125f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 19 gives 26: AddSeat20, AddSeat4 at 5.88 and AddSeat2 at 7.3500004. This
                    // is the first layout where two blocks follow the AddSeat20 opener.
                    case 26:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(seat20_X + gap_X + 5.88f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat2(new Vector3(seat20_X + gap_X + 7.3500004f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Layout 20 + 4 + 3: the same first two blocks as case 26, with AddSeat3 at
                    // 7.5950003 in place of AddSeat2 at 7.3500004.
                    case 27:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(seat20_X + gap_X + 5.88f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat3(new Vector3(seat20_X + gap_X + 7.5950003f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 20 gives 20 + 3 + 5 = 28: AddSeat20, then two AddSeat4 blocks 1.96
                    // apart, at 5.88 and 7.84.
                    case 28:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(seat20_X + gap_X + 5.88f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(seat20_X + gap_X + 7.84f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 21 gives 29: AddSeat20, AddSeat5 at 6.125, then AddSeat4 at 8.33. 8.33
                    // is also where AddSeat14 starts in cases 34 to 39.
                    case 29:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 6.125f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(seat20_X + gap_X + 8.33f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 22 gives 30: AddSeat20 followed by two AddSeat5 blocks at 6.125 and
                    // 8.575.
                    case 30:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 6.125f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 8.575f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 23 gives 31: the case 30 layout plus AddSeat1 at 10.29.
                    case 31:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 6.125f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 8.575f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat1(new Vector3(seat20_X + gap_X + 10.29f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Layout 20 + 5 + 5 + 2: like case 31, but AddSeat2 takes the 10.29 slot that
                    // AddSeat1 uses there.
                    case 32:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 6.125f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 8.575f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat2(new Vector3(seat20_X + gap_X + 10.29f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 24 gives 24 + 3 + 6 = 33: the case 30 blocks, then AddSeat3 at
                    // 10.780001.
                    case 33:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 6.125f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 8.575f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat3(new Vector3(seat20_X + gap_X + 10.780001f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 25 gives 34. Here the two AddSeat5 blocks give way to a single AddSeat14
                    // at 8.33 after the AddSeat20 opener.
                    case 34:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat14(new Vector3(seat20_X + gap_X + 8.33f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 26 gives 35: the case 34 pair plus AddSeat1 at 12.25. The left switch
                    // puts its AddSeat1 for this count at 12.005, so from this count on the two
                    // switches are no longer mirror copies of each other.
                    case 35:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat14(new Vector3(seat20_X + gap_X + 8.33f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat1(new Vector3(seat20_X + gap_X + 12.25f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 27 gives 36: AddSeat20, AddSeat14 at 8.33 and AddSeat2 at 12.25. For
                    // this count both switches use the same offsets.
                    case 36:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat14(new Vector3(seat20_X + gap_X + 8.33f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat2(new Vector3(seat20_X + gap_X + 12.25f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Layout 20 + 14 + 3, with the trailing AddSeat3 at 12.495. Cases 38 and 39
                    // move the trailing block's offset to 12.74 and then 12.985001.
                    case 37:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat14(new Vector3(seat20_X + gap_X + 8.33f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat3(new Vector3(seat20_X + gap_X + 12.495f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 28 gives 28 + 3 + 7 = 38: AddSeat20, AddSeat14 at 8.33 and AddSeat4 at
                    // 12.74.
                    case 38:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat14(new Vector3(seat20_X + gap_X + 8.33f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(seat20_X + gap_X + 12.74f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 29 gives 39, the last layout built on AddSeat14, with AddSeat5 at
                    // 12.985001.
                    case 39:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat14(new Vector3(seat20_X + gap_X + 8.33f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 12.985001f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Count 40 is reached both by row 30 of the first ring (30 + 3 + 7) and by row
                    // 0 of the second ring (0 + 40 + 0). From here on, every case serves rows of
                    // both rings, so a layout change affects both. The layout is two AddSeat20
                    // calls 9.8 apart.
                    case 40:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X + 9.8f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 31 of the first ring and row 1 of the second ring both give 41: the case
                    // 40 pair plus AddSeat1 at 14.945001.
                    case 41:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X + 9.8f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat1(new Vector3(seat20_X + gap_X + 14.945001f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Labels 42 and 43 run the same calls. Row 2 of the second ring gives 42; row
                    // 32 of the first ring and row 3 of the second ring give 43. The layout is two
                    // AddSeat20 blocks and AddSeat2 at 15.190001.
                    case 42:
                    case 43:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X + 9.8f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat2(new Vector3(seat20_X + gap_X + 15.190001f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 33 of the first ring gives 44. Row 34 of the first ring gives 45, as
                    // does row 4 of the second ring (4 + 40 + 1). All of them get two AddSeat20
                    // blocks and AddSeat5 at 15.925.
                    case 44:
                    case 45:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X + 9.8f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 15.925f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 46 comes from row 35 of the first ring or row 5 of the second ring, and 47
                    // from row 6 of the second ring. Both counts add AddSeat2 at 17.64 after the
                    // case 44/45 blocks.
                    case 46:
                    case 47:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X + 9.8f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 15.925f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat2(new Vector3(seat20_X + gap_X + 17.64f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Rows 36 and 37 of the first ring give 48 and 49, and row 7 of the second
                    // ring gives 48. The AddSeat2 of case 46/47 is replaced by AddSeat4 at 18.62.
                    case 48:
                    case 49:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X + 9.8f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 15.925f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(seat20_X + gap_X + 18.62f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 50 and 51 come from first-ring rows 38 and 39 or second-ring rows 8 and 9.
                    // Two AddSeat5 blocks follow the AddSeat20 pair, at 15.925 and 18.62.
                    case 50:
                    case 51:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X + 9.8f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 15.925f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 18.62f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 52 and 53 come from second-ring rows 10 and 11, or from first-ring row 40
                    // (40 + 3 + 10 = 53). The layout is the case 50/51 blocks plus AddSeat2 at
                    // 20.335001.
                    case 52:
                    case 53:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X + 9.8f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 15.925f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 18.62f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat2(new Vector3(seat20_X + gap_X + 20.335001f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 54 and 55 come from first-ring rows 41 and 42, or from second-ring row 12
                    // (12 + 40 + 3 = 55). A third AddSeat5 joins at 21.07, 2.45 after the second
                    // one.
                    case 54:
                    case 55:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X + 9.8f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 15.925f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 18.62f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 21.07f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 56 and 57: first-ring row 43 gives 56, and second-ring rows 13 and 14 give
                    // 56 and 57. The layout is the case 54/55 blocks plus AddSeat2 at 22.785.
                    case 56:
                    case 57:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X + 9.8f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 15.925f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 18.62f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 21.07f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat2(new Vector3(seat20_X + gap_X + 22.785f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 58 and 59 come from first-ring rows 44 and 45, or from second-ring row 15
                    // (58). The layout is the case 54/55 blocks plus AddSeat4 at 23.275.
                    case 58:
                    case 59:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X + 9.8f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 15.925f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 18.62f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 21.07f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(seat20_X + gap_X + 23.275f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 60 and 61 come from first-ring rows 46 and 47, or from second-ring rows 16
                    // and 17. The layout is three AddSeat20 calls evenly spaced at 0, 9.8 and 19.6
                    // from seat20_X.
                    case 60:
                    case 61:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X + 9.8f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X + 19.6f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // From here, three labels share each layout. 62 to 64 come from first-ring
                    // rows 48 and 49, or from second-ring rows 18 and 19 (18 + 40 + 4 = 62). The
                    // layout is three AddSeat20 blocks, then AddSeat3 at 25.48.
                    case 62:
                    case 63:
                    case 64:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X + 9.8f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X + 19.6f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat3(new Vector3(seat20_X + gap_X + 25.48f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 65 to 67 come from first-ring rows 50 and 51 (65 and 66) or second-ring rows
                    // 20 to 22. The layout is three AddSeat20 blocks, then AddSeat5 at 26.460001.
                    case 65:
                    case 66:
                    case 67:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X + 9.8f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X + 19.6f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 26.460001f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 68 to 70 come from first-ring rows 52 to 54, or from second-ring rows 23 and
                    // 24 (68 and 70). The layout is the case 65 to 67 blocks plus a second
                    // AddSeat5 at 28.91.
                    case 68:
                    case 69:
                    case 70:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X + 9.8f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X + 19.6f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 26.460001f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 28.91f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 71 to 73 come from first-ring rows 55 and 56 (71 and 73; row 56 gives 56 + 3
                    // + 14) or second-ring rows 25 to 27. The layout adds AddSeat3 at 31.115 after
                    // the case 68 to 70 blocks.
                    case 71:
                    case 72:
                    case 73:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X + 9.8f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X + 19.6f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 26.460001f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(seat20_X + gap_X + 28.91f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat3(new Vector3(seat20_X + gap_X + 31.115f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 74 to 76 come from first-ring rows 57 to 59, or from second-ring rows 28 and
                    // 29 (75 and 76). After three AddSeat20 blocks come AddSeat14 at 27.93 and
                    // AddSeat1 at 31.85.
                    case 74:
                    case 75:
                    case 76:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X + 9.8f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X + 19.6f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat14(new Vector3(seat20_X + gap_X + 27.93f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat1(new Vector3(seat20_X + gap_X + 31.85f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 77 to 79 come from first-ring rows 60 and 61 (78 and 79) or second-ring rows
                    // 30 and 31 (77 and 78). The layout matches case 74 to 76, except that
                    // AddSeat4 at 32.34 closes the row.
                    case 77:
                    case 78:
                    case 79:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X + 9.8f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X + 19.6f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat14(new Vector3(seat20_X + gap_X + 27.93f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(seat20_X + gap_X + 32.34f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 80 to 82 are the highest counts handled, reached by first-ring rows 62 and
                    // 63 and second-ring rows 32 to 34. The layout is four AddSeat20 calls 9.8
                    // apart, the last at 29.400002. First-ring row 64 (64 + 3 + 16 = 83) and
                    // second-ring row 35 (83) match no case and stay empty.
                    case 80:
                    case 81:
                    case 82:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X + 9.8f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X + 19.6f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(seat20_X + gap_X + 29.400002f, rowPosition_Y, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                }
            }
            else
            {
                // Left rows advance along X: corner_X plus row times differenceBetween2Rows_Y,
                // plus gap_X. With example values corner_X = -20, a step of 0.8 and row 5, every
                // block of the row gets X = -20 + 4 = -16. For the second ring, the ring spacing
                // is already included in corner_X.
                var rowPosition_X = corner_X + row * differenceBetween2Rows_Y + gap_X;

                // Up to count 34, this switch uses the same block sequences and offsets as the
                // right switch, but adds the offsets to the Y base fields
                // Corner_Left_Seat_Position_3/4/5/14/20_Y_SW instead of to X. From 35 on, several
                // cases use different offsets or a different mix of blocks, so the two switches
                // have to be edited separately. This switch also has no default.
                switch (seats)
                {
                    // A single AddSeat3 whose Y comes from Corner_Left_Seat_Position_3_Y_SW. In
                    // every case of this switch, X is rowPosition_X and Z is rowPosition_Z for all
                    // blocks.
                    case 3:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat3(new Vector3(rowPosition_X, Corner_Left_Seat_Position_3_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 0 of the left first ring gives 0 + 4 + 0 = 4: one AddSeat4 placed on
                    // Corner_Left_Seat_Position_4_Y_SW.
                    case 4:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(rowPosition_X, Corner_Left_Seat_Position_4_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 1 gives 5: one AddSeat5 based on Corner_Left_Seat_Position_5_Y_SW. That
                    // field is the base for every left case that opens with AddSeat5.
                    case 5:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_5_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 2 gives 6: two AddSeat3 calls 1.47 apart along Y.
                    case 6:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat3(new Vector3(rowPosition_X, Corner_Left_Seat_Position_3_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat3(new Vector3(rowPosition_X, Corner_Left_Seat_Position_3_Y_SW + gap_Z + 1.47f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 3 gives 7: AddSeat4, then AddSeat3 1.96 further along Y.
                    case 7:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(rowPosition_X, Corner_Left_Seat_Position_4_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat3(new Vector3(rowPosition_X, Corner_Left_Seat_Position_4_Y_SW + gap_Z + 1.96f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Layout 4 + 4, with the second block 1.96 along Y. Row 4 on this side already
                    // gives 4 + 4 + 1 = 9.
                    case 8:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(rowPosition_X, Corner_Left_Seat_Position_4_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(rowPosition_X, Corner_Left_Seat_Position_4_Y_SW + gap_Z + 1.96f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 4 gives 9 and row 5 gives 10, handled by the next case. Both open with
                    // AddSeat5, followed by AddSeat4 at 2.205 or by AddSeat5 at 2.45.
                    case 9:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_5_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(rowPosition_X, Corner_Left_Seat_Position_5_Y_SW + gap_Z + 2.205f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    case 10:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_5_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_5_Y_SW + gap_Z + 2.45f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 6 gives 6 + 4 + 1 = 11: AddSeat5, then AddSeat3 at 2.009 and again at
                    // 3.479 along Y.
                    case 11:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_5_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat3(new Vector3(rowPosition_X, Corner_Left_Seat_Position_5_Y_SW + gap_Z + 2.009f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat3(new Vector3(rowPosition_X, Corner_Left_Seat_Position_5_Y_SW + gap_Z + 3.479f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 7 gives 12: three AddSeat4 blocks at 0, 1.96 and 3.92 along Y.
                    case 12:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(rowPosition_X, Corner_Left_Seat_Position_4_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(rowPosition_X, Corner_Left_Seat_Position_4_Y_SW + gap_Z + 1.96f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(rowPosition_X, Corner_Left_Seat_Position_4_Y_SW + gap_Z + 3.92f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Layout 5 + 4 + 4 at 0, 2.205 and 4.165. On this side, row 8 goes straight
                    // from 12 to 14.
                    case 13:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_5_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(rowPosition_X, Corner_Left_Seat_Position_5_Y_SW + gap_Z + 2.205f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(rowPosition_X, Corner_Left_Seat_Position_5_Y_SW + gap_Z + 4.165f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 8 gives 8 + 4 + 2 = 14: one AddSeat14 from
                    // Corner_Left_Seat_Position_14_Y_SW, which also anchors cases 16 to 19.
                    case 14:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat14(new Vector3(rowPosition_X, Corner_Left_Seat_Position_14_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 9 gives 15: three AddSeat5 blocks at 0, 2.45 and 4.9 along Y.
                    case 15:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_5_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_5_Y_SW + gap_Z + 2.45f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_5_Y_SW + gap_Z + 4.9f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 10 gives 16: AddSeat14 and AddSeat2 at 3.6750002. Rows 11, 12 and 13
                    // give 17, 19 and 20.
                    case 16:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat14(new Vector3(rowPosition_X, Corner_Left_Seat_Position_14_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat2(new Vector3(rowPosition_X, Corner_Left_Seat_Position_14_Y_SW + gap_Z + 3.6750002f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    case 17:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat14(new Vector3(rowPosition_X, Corner_Left_Seat_Position_14_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat3(new Vector3(rowPosition_X, Corner_Left_Seat_Position_14_Y_SW + gap_Z + 3.92f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    case 18:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat14(new Vector3(rowPosition_X, Corner_Left_Seat_Position_14_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(rowPosition_X, Corner_Left_Seat_Position_14_Y_SW + gap_Z + 4.41f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    case 19:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat14(new Vector3(rowPosition_X, Corner_Left_Seat_Position_14_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_14_Y_SW + gap_Z + 4.655f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 13 gives 20: one AddSeat20 from Corner_Left_Seat_Position_20_Y_SW, the
                    // base for every remaining case on this side.
                    case 20:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 14 gives 21 and row 15 gives 22: AddSeat20 plus AddSeat1 at 5.145, or
                    // plus AddSeat2 at 5.3900003.
                    case 21:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat1(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 5.145f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    case 22:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat2(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 5.3900003f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    case 23:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat3(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 5.635f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 16 gives 16 + 4 + 4 = 24: AddSeat20 and AddSeat4 at 5.88. Rows 17 to 19
                    // give 25 to 27.
                    case 24:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 5.88f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    case 25:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 6.125f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    case 26:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 5.88f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat2(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 7.3500004f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    case 27:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 5.88f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat3(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 7.5950003f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Layout 20 + 4 + 4 at 0, 5.88 and 7.84. Row 20 on this side gives 20 + 4 + 5
                    // = 29.
                    case 28:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 5.88f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 7.84f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    case 29:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 6.125f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 8.33f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 21 gives 30 and row 22 gives 31: AddSeat20 and AddSeat5 blocks at 6.125
                    // and 8.575, with AddSeat1 at 10.29 added for 31.
                    case 30:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 6.125f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 8.575f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    case 31:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 6.125f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 8.575f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat1(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 10.29f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    case 32:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 6.125f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 8.575f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat2(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 10.29f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    case 33:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 6.125f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 8.575f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat3(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 10.780001f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 24 gives 24 + 4 + 6 = 34: AddSeat20 and AddSeat14 at 8.33. This is the
                    // last case that matches the right switch offset for offset before the two
                    // switches start to differ.
                    case 34:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat14(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 8.33f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 25 gives 35. Unlike the right switch, AddSeat1 sits at 12.005 here,
                    // 0.245 before the 12.25 used there.
                    case 35:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat14(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 8.33f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat1(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 12.005f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 26 gives 36: AddSeat2 at 12.25, the same offset as on the right.
                    case 36:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat14(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 8.33f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat2(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 12.25f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 27 gives 37. The trailing blocks of cases 37 to 39 sit further along
                    // here than on the right: AddSeat3 at 12.985001, AddSeat4 at 13.72 and
                    // AddSeat5 at 13.965, against 12.495, 12.74 and 12.985001.
                    case 37:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat14(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 8.33f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat3(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 12.985001f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    case 38:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat14(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 8.33f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 13.72f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    case 39:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat14(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 8.33f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 13.965f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // Row 29 gives 40, and second-ring row 0 gives 41, handled by the next case.
                    // The layout is two AddSeat20 blocks 9.8 apart, as on the right.
                    case 40:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 9.8f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    case 41:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 9.8f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat1(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 14.945001f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 42 and 43 come from first-ring row 31 and second-ring rows 1 and 2. The
                    // trailing AddSeat2 sits at 15.435, against 15.190001 on the right.
                    case 42:
                    case 43:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 9.8f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat2(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 15.435f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 44 and 45 come from first-ring rows 32 and 33, and from second-ring row 3
                    // (44). AddSeat5 sits at 16.17 here, against 15.925 on the right.
                    case 44:
                    case 45:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 9.8f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 16.17f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 46 and 47 come from first-ring rows 34 and 35 and second-ring rows 4 and 5.
                    // The layout is AddSeat5 at 16.17, then AddSeat2 at 17.885.
                    case 46:
                    case 47:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 9.8f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 16.17f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat2(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 17.885f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 48 and 49 come from first-ring row 36 (49) and second-ring rows 6 and 7.
                    // AddSeat4 at 18.375 follows AddSeat5, where the right uses 18.62.
                    case 48:
                    case 49:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 9.8f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 16.17f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 18.375f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 50 and 51 come from first-ring rows 37 and 38 and second-ring row 8 (51).
                    // The second AddSeat5 sits at 18.62, the same as on the right.
                    case 50:
                    case 51:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 9.8f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 16.17f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 18.62f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 52 and 53 come from first-ring row 39 (52) and second-ring rows 9 and 10.
                    // The layout adds AddSeat2 at 20.335001, matching the right.
                    case 52:
                    case 53:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 9.8f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 16.17f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 18.62f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat2(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 20.335001f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 54 and 55 come from first-ring rows 40 and 41 and second-ring row 11 (54).
                    // Here the tail is a single AddSeat14 at 18.130001, where the right switch
                    // uses three AddSeat5 blocks.
                    case 54:
                    case 55:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 9.8f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat14(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 18.130001f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 56 and 57 come from first-ring rows 42 and 43 and second-ring rows 12 and
                    // 13. The layout is AddSeat14 at 18.130001, then AddSeat2 at 22.050001.
                    case 56:
                    case 57:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 9.8f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat14(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 18.130001f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat2(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 22.050001f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 58 and 59 come from first-ring row 44 (59) and second-ring rows 14 and 15.
                    // The layout is AddSeat14, then AddSeat5 at 22.785.
                    case 58:
                    case 59:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 9.8f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat14(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 18.130001f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 22.785f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 60 and 61 come from first-ring rows 45 and 46 and second-ring row 16 (61).
                    // The layout is three AddSeat20 blocks at 0, 9.8 and 19.6, as on the right.
                    case 60:
                    case 61:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 9.8f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 19.6f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 62 to 64 come from first-ring rows 47 and 48 and second-ring rows 17 to 19.
                    // The row ends with AddSeat2 at 24.99, where the right ends with AddSeat3 at
                    // 25.48.
                    case 62:
                    case 63:
                    case 64:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 9.8f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 19.6f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat2(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 24.99f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 65 to 67 come from first-ring rows 49 to 51 and second-ring rows 20 and 21
                    // (66 and 67). AddSeat5 at 25.725 and AddSeat1 at 27.44 follow the three
                    // AddSeat20 blocks.
                    case 65:
                    case 66:
                    case 67:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 9.8f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 19.6f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 25.725f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat1(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 27.44f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 68 to 70 come from first-ring rows 52 and 53 (69 and 70) and second-ring
                    // rows 22 and 23. The layout is AddSeat5 at 25.725, then AddSeat4 at 27.93.
                    case 68:
                    case 69:
                    case 70:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 9.8f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 19.6f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 25.725f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 27.93f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 71 to 73 come from first-ring rows 54 and 55 and second-ring rows 24 to 26.
                    // The layout is two AddSeat5 blocks at 25.725 and 28.175001, then AddSeat2 at
                    // 29.890001.
                    case 71:
                    case 72:
                    case 73:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 9.8f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 19.6f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 25.725f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat5(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 28.175001f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat2(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 29.890001f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 74 to 76 come from first-ring rows 56 to 58 and second-ring rows 27 and 28
                    // (74 and 76). The layout is AddSeat14 at 27.93, then AddSeat1 at 31.605001
                    // instead of the right's 31.85.
                    case 74:
                    case 75:
                    case 76:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 9.8f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 19.6f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat14(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 27.93f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat1(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 31.605001f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 77 to 79 come from first-ring rows 59 and 60 and second-ring rows 29 to 31.
                    // The offsets are the same as on the right: AddSeat14 at 27.93 and AddSeat4 at
                    // 32.34.
                    case 77:
                    case 78:
                    case 79:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 9.8f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 19.6f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat14(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 27.93f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat4(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 32.34f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                    // 80 to 82 come from first-ring rows 61 to 63 and second-ring rows 32 and 33
                    // (81 and 82). The layout is four AddSeat20 blocks plus AddSeat1 at 34.79, one
                    // call more than the right switch. First-ring row 64 (84) and second-ring row
                    // 34 (83) match no case.
                    case 80:
                    case 81:
                    case 82:
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 9.8f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 19.6f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat20(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 29.400002f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        tupleSeatPositionAndRotationList.AddRange(AddSeat1(new Vector3(rowPosition_X, Corner_Left_Seat_Position_20_Y_SW + gap_Z + 34.79f, rowPosition_Z), rotationSeatsRight, parent_Row1, qualitySeats, seatsMaterial, shouldWeUsePooledStands));
                        break;
                }
            }
        }
        catch (Exception ex)
        {
            // Logs the exception with the runtime type name and the method label, then does not
            // rethrow. Control falls through to the return, so the caller receives the entries
            // added before the failure.
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreateSeatsCornerRight"));
        }

        // Returns the List as an IEnumerable. It is empty for counts without a case; otherwise it
        // holds the helper results in call order.
        return tupleSeatPositionAndRotationList;
    }
}
