/*
 * Builds the 3D arena stands from the stand data in _arenaDatas. InitNorthSouth builds the north
 * or south side and InitWestEast the east or west side, each for the first or second ring. Both
 * follow the same steps: return early if the stand is not built, create Concrete, Stairs, Seats
 * and Fans holders under the side's stand root, and lay out rows of pooled seat, stair and
 * concrete pieces sized from the capacity. The concrete and stair pieces are then passed to
 * MeshCombiner. Above a capacity threshold, the per-row seat pieces go back to the pool and one
 * prebuilt stand object is shown instead, but seat positions from every row still reach
 * PopulateStands. Both return the number of rows, or 0 when the stand is not built or an exception
 * was caught and logged.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public partial class Arena3DController : MonoBehaviour
{
	/// <summary>
	/// Builds one north or south stand. isNorth picks the side and the sign of x, isSecondCouronne
	/// picks the ring, and displayFans decides whether PopulateStands runs.
	/// </summary>
	private int InitNorthSouth (bool isNorth, bool displayFans = true, bool isSecondCouronne = false)
	{
		try {
			GameObject objStands = null;
			int numeroTribune = 1;
			// The second ring reads stand data number 2 under the Row2 root; the first ring reads
			// number 1 under the middle-section root.
			if (isSecondCouronne) {
				objStands = (isNorth ? Stands_Row2_North : Stands_Row2_South);
				numeroTribune = 2;
			} else {
				objStands = (isNorth ? Stands_Row1_North_Middle : Stands_Row1_South_Middle);
				numeroTribune = 1;
			}

			string ns = (isNorth ? "nord" : "sud");

			// Returns before any object is created, so an unbuilt stand adds nothing to the scene.
			if (!_arenaDatas.getEtatConstructionTribune (numeroTribune, ns))
				return 0;

			// The four holders group the pieces by kind. The concrete and stair lists are later
			// combined into their holders, and the Fans holder is handed to PopulateStands.
			GameObject concretBlocks = new GameObject();
			concretBlocks.transform.SetParent (objStands.transform, false);
			concretBlocks.name = "Concrete";
			List<GameObject> concretObjs = new List<GameObject> ();

			GameObject stairsBlocks = new GameObject();
			stairsBlocks.transform.SetParent (objStands.transform, false);
			stairsBlocks.name = "Stairs";
			List<GameObject> stairsObjs = new List<GameObject> ();

			GameObject seatsBlocks = new GameObject();
			seatsBlocks.transform.SetParent (objStands.transform, false);
			seatsBlocks.name = "Seats";
			List<GameObject> seatsObjs = new List<GameObject> ();

			GameObject fansBlocks = new GameObject();
			fansBlocks.transform.SetParent (objStands.transform, false);
			fansBlocks.name = "Fans";
			List<GameObject> fansObjs = new List<GameObject> ();

			int capacite = _arenaDatas.getTribuneCapacite (numeroTribune, ns);
			int confort = _arenaDatas.getTribuneConfort (numeroTribune, ns);

			// Each row here takes 40 places, and any remainder is dropped: a capacity of 900 or
			// 939 both give 22 rows. On the second ring the count is capped at 25.
			int nbRows = Convert.ToInt32 (Math.Floor (capacite / 40.0));
			if (nbRows > 25 && isSecondCouronne)
				nbRows = 25;

			// The two sides get opposite 90° turns about z, applied to every piece placed below.
			var rotation = (isNorth ? new Vector3 (0, 0, 90) : new Vector3 (0, 0, -90));

			ObjectPoolItem.PoolObjectType seatType = ObjectPoolItem.PoolObjectType.Seats20;
			Material materialSeat = null;
			// Confort 0 uses benches; 1 and 2 use seats. The material is cloned with Instantiate,
			// so setting its colour tints only this stand and leaves the shared materialBenches or
			// materialSeats asset unchanged.
			switch (confort) {
			case 0 :
				seatType = ObjectPoolItem.PoolObjectType.Benches20;
				materialSeat = UnityEngine.Object.Instantiate (materialBenches) as Material;				
				break;
			case 1 :
			case 2 : //case 2 : chaises ou fauteuils
				seatType = ObjectPoolItem.PoolObjectType.Seats20;
				materialSeat = UnityEngine.Object.Instantiate (materialSeats) as Material;	
				break;
			}

			materialSeat.color = _arenaDatas.getTribuneColor(numeroTribune, ns);

			// Collects the positions read from every seat piece, even pieces that are later
			// returned to the pool, so PopulateStands has spots to fill.
			List<Tuple<Vector3, Vector3?>> seatPositions = new List<Tuple<Vector3,Vector3?>> ();

			// The start points of the first seat row and the first concrete row. Rows advance from
			// here along x and z, and dir negates x so the south stand mirrors the north one.
			Vector3 currentBigStairsPosition = new Vector3(-11.420f, -5.750f, 0);
			Vector3 currentConcretePosition = new Vector3(-12.837f, -5.750f, 0);

			float positionX = -11.51f;
			float dir = (isNorth ? 1 : -1);
			float depthOffsetZ = 0;
			float scaleConcretY = 1.36f;

			// The second ring starts ecartSecondCouronne further along -x and 4.51 higher in z.
			// Stairs and concrete get the same depth shift.
			if (isSecondCouronne) {
				currentBigStairsPosition.x += -ecartSecondCouronne;
				currentBigStairsPosition.z += 4.51f;

				currentConcretePosition.x += -ecartSecondCouronne;
				currentConcretePosition.z += 4.51f;

				depthOffsetZ += 4.51f;
			}

			// lim is the x at which the next big-stair block goes. It starts
			// _xOffsetBetweenBigStairsAndConcrete before the first concrete row.
			float lim = currentConcretePosition.x - _xOffsetBetweenBigStairsAndConcrete;

			// Uses one prebuilt stand instead of row pieces once capacity reaches 900 on the first
			// ring or 1000 on the second. For example, 900 + 100 >= 1000.
			bool hideStands = (!isSecondCouronne && capacite + 100 >= 1000) || (isSecondCouronne && (capacite + 200) >= 1200);

			// The loop runs nbRows + 1 times. At i = 0 it places only the first seat row. From i =
			// 1, concrete and stairs are placed one row behind the seats. At i == nbRows it places
			// no seats and only closes with the last concrete.
			for (int i = 0; i <= nbRows; i++) {
				if (i > 0) {
					// A stair block is laid only when lim has reached the current concrete x. Each
					// placement moves lim on by sizeX_BigStairs and raises the stair depth, so
					// stair spacing follows the stair size rather than the row count.
					if (lim >= currentConcretePosition.x && i < nbRows) {
						// Three stair lines per step, at y = 0 and at ±positionX.
						GameObject oSB1 = GameController.This.Prefabs.GetPooledObject (ObjectPoolItem.PoolObjectType.StairsBig);
						oSB1.transform.SetParent(stairsBlocks.transform, false);
						oSB1.transform.localScale = new Vector3 (1, scaleBigStairsY, scaleBigStairsZ);
						oSB1.transform.position = new Vector3 (dir * lim, 0, depthOffsetZ);
						oSB1.transform.localEulerAngles = rotation;

						GameObject oSB2 = GameController.This.Prefabs.GetPooledObject (ObjectPoolItem.PoolObjectType.StairsBig);
						oSB2.transform.SetParent(stairsBlocks.transform, false);
						oSB2.transform.localScale = new Vector3 (1, scaleBigStairsY, scaleBigStairsZ);
						oSB2.transform.position = new Vector3 (dir * lim, positionX, depthOffsetZ);
						oSB2.transform.localEulerAngles = rotation;

						GameObject oSB3 = GameController.This.Prefabs.GetPooledObject (ObjectPoolItem.PoolObjectType.StairsBig);
						oSB3.transform.SetParent(stairsBlocks.transform, false);
						oSB3.transform.localScale = new Vector3 (1, scaleBigStairsY, scaleBigStairsZ);
						oSB3.transform.position = new Vector3 (dir * lim, -positionX, depthOffsetZ);
						oSB3.transform.localEulerAngles = rotation;

						stairsObjs.Add (oSB1);
						stairsObjs.Add (oSB2);
						stairsObjs.Add (oSB3);

						lim += sizeX_BigStairs;
						depthOffsetZ += _zDifferenceBetween2BigStairs;
					}

					// Concrete is placed only for i = 1 to 4 and for the final i, as a pair
					// mirrored across y. With 22 rows that means i = 1, 2, 3, 4 and 22, which is
					// five pairs.
					if (i < 5 || i == nbRows) {
						GameObject oCB1 = GameController.This.Prefabs.GetPooledObject (ObjectPoolItem.PoolObjectType.ConcreteBlock);
						oCB1.transform.SetParent(concretBlocks.transform, false);
						oCB1.transform.position = new Vector3 (dir * currentConcretePosition.x, currentConcretePosition.y, currentConcretePosition.z);
						oCB1.transform.localEulerAngles = rotation;
						oCB1.transform.localScale = new Vector3 (scaleConcretY, 1, scaleConcreteZ);

						GameObject oCB2 = GameController.This.Prefabs.GetPooledObject (ObjectPoolItem.PoolObjectType.ConcreteBlock);
						oCB2.transform.SetParent(concretBlocks.transform, false);
						oCB2.transform.position = new Vector3 (dir * currentConcretePosition.x, -currentConcretePosition.y, currentConcretePosition.z);
						oCB2.transform.localEulerAngles = rotation;
						oCB2.transform.localScale = new Vector3 (scaleConcretY, 1, scaleConcreteZ);

						concretObjs.Add(oCB1);
						concretObjs.Add(oCB2);
					}

					// Advances on every i > 0 whether or not a block was placed, so the concrete
					// stays one row behind the seats.
					currentConcretePosition.z += _zDifferenceBetween2Rows;
					currentConcretePosition.x += _xDifferenceBetween2Rows;
				}

				// Each row gets two seat blocks, mirrored across y.
				if (i < nbRows) {
					GameObject oSgo = GameController.This.Prefabs.GetPooledObject (seatType);
					// When hidden, the piece is not parented and serves only to supply seat
					// positions.
					if (!hideStands)
						oSgo.transform.SetParent(seatsBlocks.transform, false);
					oSgo.transform.position = new Vector3 (dir * currentBigStairsPosition.x, currentBigStairsPosition.y, currentBigStairsPosition.z);
					oSgo.transform.localEulerAngles = rotation;
					// Positions are read right after placement, before the piece might go back to
					// the pool.
					seatPositions.AddRange (GetPositionsFromStands (seatType, oSgo)); 


					GameObject oSgo2 = GameController.This.Prefabs.GetPooledObject (seatType);
					if (!hideStands)
						oSgo2.transform.SetParent (seatsBlocks.transform, false);
					oSgo2.transform.position = new Vector3 (dir * currentBigStairsPosition.x, -currentBigStairsPosition.y, currentBigStairsPosition.z);
					oSgo2.transform.localEulerAngles = rotation;
					seatPositions.AddRange (GetPositionsFromStands (seatType, oSgo2));

					if (!hideStands)
					{
						Transform top = oSgo.transform.Find ("top");
						if (top != null)
						{
							top.GetComponent<MeshRenderer>().material = materialSeat;
						}
						seatsObjs.Add(oSgo);

						Transform top2 = oSgo2.transform.Find ("top");
						if (top2 != null)
						{
							top2.GetComponent<MeshRenderer>().material = materialSeat;
						}
						seatsObjs.Add(oSgo2);
					} else {
						GameController.This.Prefabs.DestroyPooledObject(oSgo2);
						GameController.This.Prefabs.DestroyPooledObject(oSgo);
					}

					// Moves to the next seat row, using the same step as the concrete.
					currentBigStairsPosition.z += _zDifferenceBetween2Rows;
					currentBigStairsPosition.x += _xDifferenceBetween2Rows;
				}
			}

			// Only the concrete and stair pieces are handed to MeshCombiner. Seat pieces stay
			// separate.
			MeshCombiner.CombineMeshes (concretBlocks, concretObjs, true); //Concrete
			MeshCombiner.CombineMeshes (stairsBlocks, stairsObjs, true);

			// Chooses the prebuilt stand by side and ring: benches when confort is 0, seats
			// otherwise. Every branch assigns standType, so the initial value is always replaced.
			if (hideStands) {
				ObjectPoolItem.PoolObjectType standType = ObjectPoolItem.PoolObjectType.Seats_North_Row_1;
				if (isNorth) {
					if (!isSecondCouronne && confort == 0)
						standType = ObjectPoolItem.PoolObjectType.Benches_North_Row_1;
					else if (isSecondCouronne && confort == 0)
						standType = ObjectPoolItem.PoolObjectType.Benches_North_Row_2;
					else if (!isSecondCouronne)
						standType = ObjectPoolItem.PoolObjectType.Seats_North_Row_1;
					else if (isSecondCouronne)
						standType = ObjectPoolItem.PoolObjectType.Seats_North_Row_2;
				} else {
					if (!isSecondCouronne && confort == 0)
						standType = ObjectPoolItem.PoolObjectType.Benches_South_Row_1;
					else if (isSecondCouronne && confort == 0)
						standType = ObjectPoolItem.PoolObjectType.Benches_South_Row_2;
					else if (!isSecondCouronne)
						standType = ObjectPoolItem.PoolObjectType.Seats_South_Row_1;
					else if (isSecondCouronne)
						standType = ObjectPoolItem.PoolObjectType.Seats_South_Row_2;
				}

				// Placed at the world origin with zero local rotation, unlike the row pieces,
				// which are each positioned and rotated.
				GameObject objSeat = GameController.This.Prefabs.GetPooledObject (standType);
				objSeat.transform.SetParent (seatsBlocks.transform, false);
				objSeat.transform.position = new Vector3 (0, 0, 0);
				objSeat.transform.localEulerAngles = new Vector3 (0, 0, 0);
				// Tinted like the row pieces by giving its "top" child the cloned material.
				Transform top3 = objSeat.transform.Find ("top");
				if (top3 != null) {
					top3.GetComponent<MeshRenderer>().material = materialSeat;
				}
				seatsObjs.Add (objSeat);
			}

			// Passes the stand's attendance, its capacity, the collected seat positions, the row
			// rotation and the Fans holder.
			if (displayFans) {
				PopulateStands (_arenaDatas.getAffluenceTribune (numeroTribune, ns), capacite, seatPositions, rotation, fansBlocks, isSecondCouronne);
			}

			return nbRows;
		} catch (Exception e) {
			LibTRANSVERSE.Helper.Monitoring.Exception (e, GetType () + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod ("InitNorthSouth"));
		}

		return 0;
	}


	// Init West and EAST

	private int InitWestEast (bool isEast, bool displayFans = true, bool isSecondCouronne = false)
	{
		// Builds one east or west stand in the same sequence as InitNorthSouth, except that rows
		// advance along y instead of x. isEast picks the side and negates y, and each row has one
		// seat block, one concrete block and two stair lines.
		try {
			GameObject objStands = null;
			int numeroTribune = 1;
			if (isSecondCouronne)
			{
				objStands = (isEast ? Stands_Row2_East : Stands_Row2_West);
				numeroTribune = 2;
			}
			else
			{
				objStands = (isEast ? Stands_Row1_East_Middle : Stands_Row1_West_Middle);
				numeroTribune = 1;
			}

			string ns = (isEast ? "est" : "ouest");

			if (!_arenaDatas.getEtatConstructionTribune (numeroTribune, ns))
				return 0;

			GameObject concretBlocks = new GameObject();
			concretBlocks.transform.SetParent (objStands.transform, false);
			concretBlocks.name = "Concrete";
			List<GameObject> concretObjs = new List<GameObject> ();

			GameObject stairsBlocks = new GameObject();
			stairsBlocks.transform.SetParent (objStands.transform, false);
			stairsBlocks.name = "Stairs";
			List<GameObject> stairsObjs = new List<GameObject> ();

			GameObject seatsBlocks = new GameObject();
			seatsBlocks.transform.SetParent (objStands.transform, false);
			seatsBlocks.name = "Seats";
			List<GameObject> seatsObjs = new List<GameObject> ();

			GameObject fansBlocks = new GameObject();
			fansBlocks.transform.SetParent (objStands.transform, false);
			fansBlocks.name = "Fans";
			List<GameObject> fansObjs = new List<GameObject> ();

			int capacite = _arenaDatas.getTribuneCapacite (numeroTribune, ns);
			int confort = _arenaDatas.getTribuneConfort (numeroTribune, ns);

			// Each row here takes 20 places: a capacity of 400 gives 20 rows. The second ring is
			// capped at 25.
			int nbRows = Convert.ToInt32 (Math.Floor (capacite / 20.0));
			if (nbRows > 25 && isSecondCouronne)
				nbRows = 25;
			
			// East gets a 180° turn about z and west none.
			var rotation = (isEast ? new Vector3 (0, 0, 180) : new Vector3 (0, 0, 0));

			ObjectPoolItem.PoolObjectType seatType = ObjectPoolItem.PoolObjectType.Seats20;
			Material materialSeat = null;
			switch (confort) {
			case 0 :
				seatType = ObjectPoolItem.PoolObjectType.Benches20;
				materialSeat = UnityEngine.Object.Instantiate (materialBenches) as Material;				
				break;
			case 1 :
			case 2 : //case 2 : chaises ou fauteuils
				seatType = ObjectPoolItem.PoolObjectType.Seats20;
				materialSeat = UnityEngine.Object.Instantiate (materialSeats) as Material;	
				break;
			}

			materialSeat.color = _arenaDatas.getTribuneColor(numeroTribune, ns);

			List<Tuple<Vector3, Vector3?>> seatPositions = new List<Tuple<Vector3,Vector3?>> ();

			// Rows start at Corner_Right_Seat_Position_Y_SW; concrete starts 1.417 further along
			// y. dir = -1 mirrors the east stand across x.
			Vector3 currentBigStairsPosition = new Vector3(0, Corner_Right_Seat_Position_Y_SW, 0);
			Vector3 currentConcretePosition = new Vector3(0, Corner_Right_Seat_Position_Y_SW + 1.417f, 0);

			float positionX = -5.81f;
			float dir = (isEast ? -1 : 1);
			float depthOffsetZ = 0;
			float scaleConcretY = 1.36f;

			// The second ring shifts +ecartSecondCouronne along y, where north and south shift
			// along -x, and 4.51 in z.
			if (isSecondCouronne) {
				currentBigStairsPosition.y += ecartSecondCouronne;
				currentBigStairsPosition.z += 4.51f;

				currentConcretePosition.y += ecartSecondCouronne;
				currentConcretePosition.z += 4.51f;

				depthOffsetZ += 4.51f;
			}

			// lim is mirrored from the north/south version: it starts offset toward +y and
			// decreases by sizeX_BigStairs. Its test is lim <= concrete y because rows move toward
			// -y.
			float lim = currentConcretePosition.y + _xOffsetBetweenBigStairsAndConcrete;

			// Both rings switch to the prebuilt stand at a capacity of 400: 400 + 100 >= 500 and
			// 400 + 200 >= 600.
			bool hideStands = (!isSecondCouronne && capacite + 100 >= 500) || (isSecondCouronne && (capacite + 200) >= 600);

			for (int i = 0; i <= nbRows; i++) {
				if (i > 0) {
					//if y pos < y currentConcretePosition
					if (lim <= currentConcretePosition.y && i < nbRows) {
						GameObject oSB1 = GameController.This.Prefabs.GetPooledObject (ObjectPoolItem.PoolObjectType.StairsBig);
						oSB1.transform.SetParent(objStands.transform, false);
						oSB1.transform.localScale = new Vector3 (1, scaleBigStairsY, scaleBigStairsZ);
						oSB1.transform.position = new Vector3 (positionX, dir * lim, depthOffsetZ);
						oSB1.transform.localEulerAngles = rotation;

						GameObject oSB2 = GameController.This.Prefabs.GetPooledObject (ObjectPoolItem.PoolObjectType.StairsBig);
						oSB2.transform.SetParent(objStands.transform, false);
						oSB2.transform.localScale = new Vector3 (1, scaleBigStairsY, scaleBigStairsZ);
						oSB2.transform.position = new Vector3 (-positionX, dir * lim, depthOffsetZ);
						oSB2.transform.localEulerAngles = rotation;

						stairsObjs.Add(oSB2);
						stairsObjs.Add(oSB1);

						lim -= sizeX_BigStairs;
						depthOffsetZ += _zDifferenceBetween2BigStairs;
					}

					// One concrete block for i = 1 to 4 and for the final i, not mirrored.
					if (i < 5 || i == nbRows) {
						GameObject oCB1 = GameController.This.Prefabs.GetPooledObject (ObjectPoolItem.PoolObjectType.ConcreteBlock);
						oCB1.transform.SetParent(objStands.transform, false);
						oCB1.transform.position = new Vector3 (currentConcretePosition.x, dir * currentConcretePosition.y, currentConcretePosition.z);
						oCB1.transform.localEulerAngles = rotation;
						oCB1.transform.localScale = new Vector3 (scaleConcretY, 1, scaleConcreteZ);

						concretObjs.Add(oCB1);
					}

					currentConcretePosition.z += _zDifferenceBetween2Rows;
					// Rows step toward -y by _xDifferenceBetween2Rows, the same constant that
					// steps x on the north and south sides.
					currentConcretePosition.y -= _xDifferenceBetween2Rows;
				}

				// One seat block per row. Its positions are taken before it might go back to the
				// pool.
				if (i < nbRows) {
					GameObject oSgo = GameController.This.Prefabs.GetPooledObject (seatType);
					if (!hideStands)
						oSgo.transform.SetParent(seatsBlocks.transform, false);
					oSgo.transform.position = new Vector3 (currentBigStairsPosition.x, dir * currentBigStairsPosition.y, currentBigStairsPosition.z);
					oSgo.transform.localEulerAngles = rotation;
					seatPositions.AddRange (GetPositionsFromStands (seatType, oSgo)); 

					if (!hideStands)
					{
						Transform top = oSgo.transform.Find ("top");
						if (top != null)
						{
							top.GetComponent<MeshRenderer>().material = materialSeat;
						}
						seatsObjs.Add(oSgo);
					} else {
						GameController.This.Prefabs.DestroyPooledObject(oSgo);
					}

					currentBigStairsPosition.z += _zDifferenceBetween2Rows;
					currentBigStairsPosition.y -= _xDifferenceBetween2Rows;
				}
			}

			MeshCombiner.CombineMeshes (concretBlocks, concretObjs, true); //Concrete
			MeshCombiner.CombineMeshes (stairsBlocks, stairsObjs, true);

			// Chooses the east or west prebuilt stand by ring and confort, following the same
			// rules as the north and south sides.
			if (hideStands) {
				ObjectPoolItem.PoolObjectType standType = ObjectPoolItem.PoolObjectType.Seats_East_Row_1;
				if (isEast) {
					if (!isSecondCouronne && confort == 0)
						standType = ObjectPoolItem.PoolObjectType.Benches_East_Row_1;
					else if (isSecondCouronne && confort == 0)
						standType = ObjectPoolItem.PoolObjectType.Benches_East_Row_2;
					else if (!isSecondCouronne)
						standType = ObjectPoolItem.PoolObjectType.Seats_East_Row_1;
					else if (isSecondCouronne)
						standType = ObjectPoolItem.PoolObjectType.Seats_East_Row_2;
				} else {
					if (!isSecondCouronne && confort == 0)
						standType = ObjectPoolItem.PoolObjectType.Benches_West_Row_1;
					else if (isSecondCouronne && confort == 0)
						standType = ObjectPoolItem.PoolObjectType.Benches_West_Row_2;
					else if (!isSecondCouronne)
						standType = ObjectPoolItem.PoolObjectType.Seats_West_Row_1;
					else if (isSecondCouronne)
						standType = ObjectPoolItem.PoolObjectType.Seats_West_Row_2;
				}

				GameObject objSeat = GameController.This.Prefabs.GetPooledObject (standType);
				objSeat.transform.SetParent (seatsBlocks.transform, false);
				objSeat.transform.position = new Vector3 (0, 0, 0);
				objSeat.transform.localEulerAngles = new Vector3 (0, 0, 0);
				Transform top3 = objSeat.transform.Find ("top");
				if (top3 != null) {
					top3.GetComponent<MeshRenderer>().material = materialSeat;
				}
				seatsObjs.Add (objSeat);
			}

			if (displayFans) {
				// Fans are placed with the same arguments as on the north and south sides.
				PopulateStands (_arenaDatas.getAffluenceTribune (numeroTribune, ns), capacite, seatPositions, rotation, fansBlocks, isSecondCouronne);
			}

			return nbRows;
		} catch (Exception e) {
			// Logged under the InitWestEast name, then falls through to return 0.
			LibTRANSVERSE.Helper.Monitoring.Exception (e, GetType () + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod ("InitWestEast"));
		}

		return 0;
	}
}
