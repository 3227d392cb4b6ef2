/*
 * Builds one corner stand of the arena in 3D for the first or second ring and returns its number
 * of seat rows. The south and west flags pick the stand object and the placement key used for
 * every `_arenaDatas` query. Capacity sets how many rows are stacked, and comfort picks the seat
 * type and material. Concrete blocks and seat rows are laid out from the origin. The seats are
 * then either merged into one mesh or replaced by a single pooled prefab for the whole corner,
 * fans are added if asked, and finally the stand is rotated and moved into its corner.
 */
using LibMETIER.Equipes.Salle;
using LibSVC;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class Arena3DController : MonoBehaviour
{
    /// <summary>
    /// Returns the row count after the cap of 25, or 0 when the stand is not built or when any
    /// exception is caught. The row count is 0 when capacity is under the divisor, for example 19
    /// on the first ring.
    /// </summary>
    private int InitCorner(bool isSouth, bool isWest, bool displayFans, bool isSecondCouronne = false)
    {
        // Any exception thrown while building is logged in the catch block, and the method then
        // falls through to return 0.
        try
        {
            //Valeurs de placement "basiques" l'une par rapport à l'autre : Differentiel Y = 0.64 || Differentiel X = 0.64
            float differentielXBetweenRows = 0.64f;
            // Both spacings are added to the seat anchor after each seat row. A differential in Z
            // is also added, taken from `_zDifferenceBetween2Rows`.
            float differentielYBetweenRows = 0.64f;

            GameObject stands = null;
            // This key is passed with `indiceRang` to every `_arenaDatas` getter, so it must match
            // the placement names the data layer expects.
            string placement = string.Empty;

            //Placement des bancs / sièges des coins
            Vector3 placementSeatsCorner_Left = new Vector3(0f, 0f, 0f);

            // These rotations feed different pieces. Left_France turns the left concrete blocks,
            // and Right (-90) turns the right concrete blocks. New_Right (-45) turns the angle
            // blocks. New_Left and Roof (-90) go to the two `CreateSeatsCornerRight` calls.
            Vector3 placementSeatsCorner_Left_France = new Vector3(0f, 0f, 0f);

            Vector3 placementSeatsCorner_Right = new Vector3(0f, 0f, -90f);

            Vector3 placementSeatsCorner_New_Right = new Vector3(0f, 0f, -45f);

            Vector3 placementSeatsCorner_New_Left = new Vector3(0f, 0f, 0f);

            Vector3 placementSeatsCorner_Roof = new Vector3(0f, 0f, -90f);

            // This is the ring index: 1 for the first ring and 2 for the second. It is used
            // together with `placement` in every data query.
            int indiceRang = 1;

            // The four south/west combinations cover every case in both branches, so `stands` is
            // always assigned from one of the eight stand fields.
            if (isSecondCouronne)
            {
                indiceRang = 2;
                //Detection du coin par rapport au coordonnées du placement de la tribune
                if (isSouth && isWest)
                {
                    stands = Stands_Row2_South_West;
                    placement = "sudOuest";
                }
                else if (!isSouth && isWest)
                {
                    stands = Stands_Row2_North_West;
                    placement = "nordOuest";
                }
                else if (isSouth && !isWest)
                {
                    stands = Stands_Row2_South_East;
                    placement = "sudEst";
                }
                else if (!isSouth && !isWest)
                {
                    stands = Stands_Row2_North_East;
                    placement = "nordEst";
                }
            }
            else
            {
                indiceRang = 1;

                //Detection du coin par rapport au coordonnées du placement de la tribune
                if (isSouth && isWest)
                {
                    stands = Stands_Row1_South_West_Middle;
                    placement = "sudOuest";
                }
                else if (!isSouth && isWest)
                {
                    stands = Stands_Row1_North_West_Middle;
                    placement = "nordOuest";
                }
                else if (isSouth && !isWest)
                {
                    stands = Stands_Row1_South_East_Middle;
                    placement = "sudEst";
                }
                else if (!isSouth && !isWest)
                {
                    stands = Stands_Row1_North_East_Middle;
                    placement = "nordEst";
                }
            }

            // Les tribunes sont positionnées à partir de l'épicentre pour simplifier le positionnement des rangées de sieges;
            // elles subiront une translation et rotation en fin de procédure
            stands.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
            // Children below are placed with `transform.position`, which is in world space.
            // Keeping the stand at the origin and unrotated during the build makes those values
            // line up with its own frame, so the final rotation carries every child with it.
            stands.transform.position = new Vector3(0f, 0f, 0f);

            // An unbuilt stand returns here, after the reset above. It is left at the origin with
            // no rotation and no children.
            if (!_arenaDatas.getEtatConstructionTribune(indiceRang, placement))
            {
                return 0;
            }

            // Three empty containers are created under the stand. Concrete goes with the
            // `Concretes` list to `MeshCombiner`, Seats receives the seat rows, and Fans is filled
            // by `PopulateStands`.
            GameObject ConcreteParent = new GameObject();
            ConcreteParent.transform.SetParent(stands.transform, false);
            ConcreteParent.name = "Concrete";
            List<GameObject> Concretes = new List<GameObject>();

            GameObject SeatsParent = new GameObject();
            SeatsParent.transform.SetParent(stands.transform, false);
            SeatsParent.name = "Seats";
            List<GameObject> Seats = new List<GameObject>();

            GameObject FansParent = new GameObject();
            FansParent.transform.SetParent(stands.transform, false);
            FansParent.name = "Fans";
            List<GameObject> Fans = new List<GameObject>();

            int capacite = _arenaDatas.getTribuneCapacite(indiceRang, placement);
            int confort = _arenaDatas.getTribuneConfort(indiceRang, placement);

            // The first ring divides capacity by 20 and the second ring by 60, rounding down. For
            // example, 350 on the first ring gives floor(17.5) = 17 rows, and 1500 on the second
            // ring gives 25.
            int row = isSecondCouronne ?
                Convert.ToInt32(Math.Floor((double)capacite / 60)) :
                Convert.ToInt32(Math.Floor((double)capacite / 20));

            // Both branches cap the row count at 25, whatever the ring. A first-ring capacity of
            // 1000 would give 50 rows and is cut to 25.
            if (row > 25 && !isSecondCouronne)
            {
                row = 25;
            }
            else if (row > 25 && isSecondCouronne)
            {
                row = 25;
            }

            Material _materialToUse = null;

            // Seats20 is only the starting value. Comfort 0 switches to benches, and comfort 1 or
            // 2 switches to rounded seats.
            ObjectPoolItem.PoolObjectType seatType = ObjectPoolItem.PoolObjectType.Seats20;

            // For any comfort other than 0, 1 or 2, `_materialToUse` stays null. Setting its color
            // then throws, and the catch returns 0.
            switch (confort)
            {
                case 0:
                    seatType = ObjectPoolItem.PoolObjectType.BenchesRounded10;
                    // `Instantiate` copies the material, so the color set below changes only this
                    // stand and not the shared bench or seat material.
                    _materialToUse = Instantiate(this.materialBenches);
                    break;
                case 1:
                case 2:
                    seatType = ObjectPoolItem.PoolObjectType.SeatsRounded10;
                    _materialToUse = Instantiate(this.materialSeats);
                    break;
                default:
                    break;
            }

            // The copied material takes the tribune color. It is later applied to the "top"
            // children of the seat objects and is passed to `CreateSeatsCornerRight`.
            _materialToUse.color = _arenaDatas.getTribuneColor(indiceRang, placement);

            //Pour les positions spécifiques des fanions
            List<Tuple<Vector3, Vector3?>> list = new List<Tuple<Vector3, Vector3?>>();

            // These are the starting anchors for the first level. Each level then moves them by
            // fixed steps. The `list` declared above collects the seat positions returned for each
            // row, which `PopulateStands` later uses to place fans.
            Vector3 toolPositionSeats0 = new Vector3(8.43f, 15.16f, 0f);
            Vector3 toolPositionFlower0 = new Vector3(9.61f, 19.36f, 0f);
            Vector3 toolPositionConcrete1 = new Vector3(12.89f, 16.39f, 0f);
            Vector3 toolPositionConcreteAngle1 = new Vector3(11.64f, 18.13f, 0f);

            // The Z scale comes from `scaleConcreteZ`. The X scale of the left and right blocks
            // grows on each level so that the blocks widen as the stand rises.
            Vector3 toolScaleConcrete_Left = new Vector3(0.8f, 1f, scaleConcreteZ);
            Vector3 toolScaleConcrete_Right = new Vector3(1.1f, 1f, scaleConcreteZ);
            Vector3 toolScaleConcrete_Roof = new Vector3(0.5f, 1f, scaleConcreteZ);

            //Position de la scène de jeu
            float yPosition = 1f;
            // Both factors multiply every X and Y coordinate written below. At 1 they leave the
            // anchors unchanged.
            float xPosition = 1f;//Les block réalisés du côté droit ont une origine 0,0,0 difféérente de ceux du côté gauche

            // The second ring shifts the anchors outward by `ecartSecondCouronne` and up in Z by
            // 4.51. The Flower anchor shifts only in Y, and Concrete1 shifts only in X.
            if (isSecondCouronne)
            {
                toolPositionSeats0.y += ecartSecondCouronne;
                toolPositionSeats0.x += ecartSecondCouronne;
                toolPositionSeats0.z += 4.51f;
                toolPositionFlower0.y += ecartSecondCouronne;
                toolPositionFlower0.z += 4.51f;
                toolPositionConcrete1.x += ecartSecondCouronne;
                toolPositionConcrete1.z += 4.51f;
                toolPositionConcreteAngle1.y += ecartSecondCouronne;
                toolPositionConcreteAngle1.x += ecartSecondCouronne;
                toolPositionConcreteAngle1.z += 4.51f;
            }

            // In practice the test `row > 19` decides. On the first ring, a capacity of 400 gives
            // 20 rows, so this is true, which already covers the 900+ threshold. On the second
            // ring it needs 1200 seats, which covers 9800+.
            bool populateWithModeAffluence = (!isSecondCouronne && capacite + 100 >= 1000) || (isSecondCouronne && capacite + 200 >= 10000) || row > 19;

            // The loop runs `row` + 1 times. Concrete for level i is placed when i ≥ 1, and seats
            // for level i when i < `row`, so the last pass only puts the top concrete.
            for (int i = 0; i <= row; i++)
            {
                // Concrete is stacked only on the first ring. On the second ring, the second-ring
                // concrete anchor offsets applied above are never used.
                if (i > 0 && !isSecondCouronne) //Premier niveau d'empilage de béton avant création de chaque rangées de sièges
                {
                    // Blocks are only created for levels 1 to 4 and for the top level. The anchors
                    // and scales still advance on every level, so the top block lands at the full
                    // height.
                    if (i < 5 || i == row)
                    {
                        GameObject concreteLeft = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ConcreteBlock);
                        concreteLeft.transform.SetParent(stands.transform, false);
                        // Modification des dimensions récupérée de la vidéo du TAP, les dimensions doivent être ajustées en fonction du type de tribune
                        concreteLeft.transform.position = new Vector3(xPosition * toolPositionFlower0.x, yPosition * toolPositionFlower0.y, toolPositionFlower0.z);
                        concreteLeft.transform.localEulerAngles = placementSeatsCorner_Left_France;
                        concreteLeft.transform.localScale = toolScaleConcrete_Left;
                        Concretes.Add(concreteLeft);


                        GameObject concreteRight = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ConcreteBlock);
                        concreteRight.transform.SetParent(stands.transform, false);
                        // Modification des dimensions récupérée de la vidéo du TAP, les dimensions doivent être ajustées en fonction du type de tribune
                        concreteRight.transform.position = new Vector3(xPosition * toolPositionConcrete1.x, yPosition * toolPositionConcrete1.y, toolPositionConcrete1.z);
                        concreteRight.transform.localEulerAngles = placementSeatsCorner_Right;
                        concreteRight.transform.localScale = toolScaleConcrete_Right;
                        Concretes.Add(concreteRight);

                        // The top level gets the left and right blocks but no angle block.
                        if (i != row)
                        {
                            GameObject concreteAngle = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ConcreteBlock);
                            concreteAngle.transform.SetParent(stands.transform, false);
                            concreteAngle.transform.position = new Vector3(xPosition * toolPositionConcreteAngle1.x, yPosition * toolPositionConcreteAngle1.y, toolPositionConcreteAngle1.z);
                            concreteAngle.transform.localEulerAngles = placementSeatsCorner_New_Right;
                            concreteAngle.transform.localScale = toolScaleConcrete_Roof;
                            Concretes.Add(concreteAngle);
                        }
                    }

                    // These steps are applied on every level from 1 upward, including levels where
                    // no block is created.
                    toolScaleConcrete_Left.x += 0.102208f;
                    toolScaleConcrete_Right.x += 0.088f;

                    toolPositionFlower0.x += 0.36375f;
                    toolPositionFlower0.y += 0.674f;
                    toolPositionFlower0.z += _zDifferenceBetween2Rows;

                    toolPositionConcreteAngle1.x += 0.53f;
                    toolPositionConcreteAngle1.y += 0.65f;
                    toolPositionConcreteAngle1.z += _zDifferenceBetween2Rows;

                    toolPositionConcrete1.x += 0.67587f;
                    toolPositionConcrete1.y += 0.307196f;
                    toolPositionConcrete1.z += _zDifferenceBetween2Rows;
                }

                if (i < row)//deuxième niveau d'empilage pour le placement des rangées de siège
                {
                    // The second ring skips the seats at level 0. The seat anchor still advances
                    // at the end of the pass, so its first seat row starts one step higher.
                    if (i > 0 || !isSecondCouronne)
                    {
                        // This object is always taken from the pool. In affluence mode it is not
                        // parented and goes back to the pool once its positions have been read, so
                        // it serves only as a template.
                        GameObject seats_O = GameController.This.Prefabs.GetPooledObject(seatType);
                        if (!populateWithModeAffluence)
                        {
                            seats_O.transform.SetParent(SeatsParent.transform, false);
                        }

                        seats_O.transform.position = new Vector3(xPosition * toolPositionSeats0.x, yPosition * toolPositionSeats0.y, toolPositionSeats0.z);
                        seats_O.transform.localEulerAngles = placementSeatsCorner_Left;
                        // These are the fan positions for this row, read from the seat object at
                        // its current position.
                        list.AddRange(GetPositionsFromStands(seatType, seats_O));

                        // This is the first of two side rows built at the same level, with the
                        // same arguments. This one uses the New_Left rotation with `isRightSeats`
                        // true, and the next call uses the Roof rotation with `isRightSeats`
                        // false.
                        list.AddRange(
                            CreateSeatsCornerRight(
                                row: i,
                                isWest: isWest,
                                isSouth: isSouth,
                                coefficientSouth: yPosition,
                                coefficientEast: xPosition,
                                parent_Row1: SeatsParent,
                                rotationSeatsRight: placementSeatsCorner_New_Left,
                                zDifferenceBetween2Rows: _zDifferenceBetween2Rows,
                                differenceBetween2Rows_Y: differentielYBetweenRows,
                                qualitySeats: confort,
                                seatsMaterial: _materialToUse,
                                isRightSeats: true,
                                isSecondCouronne: isSecondCouronne,
                                shouldWeUsePooledStands: populateWithModeAffluence
                                ));

                        list.AddRange(
                            CreateSeatsCornerRight(
                                row: i,
                                isWest: isWest,
                                isSouth: isSouth,
                                coefficientSouth: yPosition,
                                coefficientEast: xPosition,
                                parent_Row1: SeatsParent,
                                rotationSeatsRight: placementSeatsCorner_Roof,
                                zDifferenceBetween2Rows: _zDifferenceBetween2Rows,
                                differenceBetween2Rows_Y: differentielYBetweenRows,
                                qualitySeats: confort,
                                seatsMaterial: _materialToUse,
                                isRightSeats: false,
                                isSecondCouronne: isSecondCouronne,
                                shouldWeUsePooledStands: populateWithModeAffluence
                                ));

                        // In normal mode the row keeps its object and its "top" child gets the
                        // tribune material. If there is no "top" child, the material is left as it
                        // is.
                        if (!populateWithModeAffluence)
                        {
                            Transform objStandsTop = seats_O.transform.Find("top");
                            if (objStandsTop != null)
                            {
                                objStandsTop.GetComponent<MeshRenderer>().material = _materialToUse;
                            }
                        }
                        else
                        {
                            GameController.This.Prefabs.DestroyPooledObject(seats_O);
                        }
                    }

                    // The seat anchor climbs one row on every pass where i < `row`, including the
                    // skipped level 0 on the second ring.
                    toolPositionSeats0.z += _zDifferenceBetween2Rows;// Fixed Jira HOT-401
                    toolPositionSeats0.y += differentielYBetweenRows;
                    toolPositionSeats0.x += differentielXBetweenRows;
                }


            }

            // The concrete blocks collected in `Concretes` are merged under `ConcreteParent`.
            MeshCombiner.CombineMeshes(ConcreteParent, Concretes, true);

            // Affluence mode replaces the individual rows with one pooled prefab for this corner.
            // Comfort 0 gives Benches and any other comfort gives Seats, with Row_1 or Row_2
            // chosen by ring. Each inner chain covers all four ring and comfort cases, so the
            // starting value is always overwritten.
            if (populateWithModeAffluence)
            {
                ObjectPoolItem.PoolObjectType objectType = ObjectPoolItem.PoolObjectType.Seats_North_East_Row_1;
                if (isWest)
                {
                    if (isSouth)
                    {
                        if (!isSecondCouronne && confort == 0)
                        {
                            objectType = ObjectPoolItem.PoolObjectType.Benches_South_West_Row_1;
                        }
                        else if (isSecondCouronne && confort == 0)
                        {
                            objectType = ObjectPoolItem.PoolObjectType.Benches_South_West_Row_2;
                        }
                        else if (!isSecondCouronne)
                        {
                            objectType = ObjectPoolItem.PoolObjectType.Seats_South_West_Row_1;
                        }
                        else if (isSecondCouronne)
                        {
                            objectType = ObjectPoolItem.PoolObjectType.Seats_South_West_Row_2;
                        }
                    }
                    else
                    {
                        if (!isSecondCouronne && confort == 0)
                        {
                            objectType = ObjectPoolItem.PoolObjectType.Benches_North_West_Row_1;
                        }
                        else if (isSecondCouronne && confort == 0)
                        {
                            objectType = ObjectPoolItem.PoolObjectType.Benches_North_West_Row_2;
                        }
                        else if (!isSecondCouronne)
                        {
                            objectType = ObjectPoolItem.PoolObjectType.Seats_North_West_Row_1;
                        }
                        else if (isSecondCouronne)
                        {
                            objectType = ObjectPoolItem.PoolObjectType.Seats_North_West_Row_2;
                        }
                    }
                }
                else if (isSouth)
                {
                    if (!isSecondCouronne && confort == 0)
                    {
                        objectType = ObjectPoolItem.PoolObjectType.Benches_South_East_Row_1;
                    }
                    else if (isSecondCouronne && confort == 0)
                    {
                        objectType = ObjectPoolItem.PoolObjectType.Benches_South_East_Row_2;
                    }
                    else if (!isSecondCouronne)
                    {
                        objectType = ObjectPoolItem.PoolObjectType.Seats_South_East_Row_1;
                    }
                    else if (isSecondCouronne)
                    {
                        objectType = ObjectPoolItem.PoolObjectType.Seats_South_East_Row_2;
                    }
                }
                else
                {
                    if (!isSecondCouronne && confort == 0)
                    {
                        objectType = ObjectPoolItem.PoolObjectType.Benches_North_East_Row_1;
                    }
                    else if (isSecondCouronne && confort == 0)
                    {
                        objectType = ObjectPoolItem.PoolObjectType.Benches_North_East_Row_2;
                    }
                    else if (!isSecondCouronne)
                    {
                        objectType = ObjectPoolItem.PoolObjectType.Seats_North_East_Row_1;
                    }
                    else if (isSecondCouronne)
                    {
                        objectType = ObjectPoolItem.PoolObjectType.Seats_North_East_Row_2;
                    }
                }

                // The prefab is placed at the stand origin with no rotation. It relies on its own
                // geometry and on the final transform of the stand.
                GameObject dynamicSeat = GameController.This.Prefabs.GetPooledObject(objectType);
                dynamicSeat.transform.SetParent(SeatsParent.transform, false);

                dynamicSeat.transform.position = new Vector3(0f, 0f, 0f);

                dynamicSeat.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                // The prefab may carry "top" and "top_2" parts. Each part that is found gets the
                // tribune material.
                Transform objSeats = dynamicSeat.transform.Find("top");
                if (objSeats != null)
                {
                    objSeats.GetComponent<MeshRenderer>().material = _materialToUse;
                }
                Transform objSeats_2 = dynamicSeat.transform.Find("top_2");
                if (objSeats_2 != null)
                {
                    objSeats_2.GetComponent<MeshRenderer>().material = _materialToUse;
                }

                // In this mode `Seats` holds only the prefab, and no seat meshes are combined.
                Seats.Add(dynamicSeat);
            }
            else
            {
                //Parcours des fils de l'objet Seats afin de les insérers à la liste Seats
                foreach (Transform child in SeatsParent.transform)
                {
                    Seats.Add(child.gameObject);
                }

                CombineSeats(SeatsParent, Seats);
            }

            #region "Population de l'objet Fans pour les modes capacité faibles"

            if (displayFans)
            {
                // The fans use the tribune attendance, the capacity and the positions gathered row
                // by row. They are placed under `FansParent` with the left-corner rotation.
                PopulateStands(_arenaDatas.getAffluenceTribune(indiceRang, placement), capacite, list, placementSeatsCorner_Left, FansParent, isSecondCouronne);
            }
            #endregion

            //Orientation et placement en 3D pour mettre les tribunes à cheval

            #region Code pour rotation posiibilité 16

            if (isSecondCouronne)
            {
                // Both rings use the same transforms. South-west stays at 0°. North-west turns 90°
                // and moves to (5.64, 5.74), south-east turns 270° and moves to the opposite
                // offset, and north-east turns 180° at the origin.
                if (!isSouth && isWest) // 90
                {
                    stands.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
                    stands.transform.position = new Vector3(5.64f, 5.74f, 0f);
                }
                else if (isSouth && !isWest) //270
                {
                    stands.transform.localEulerAngles = new Vector3(0f, 0f, 270f);
                    stands.transform.position = new Vector3(-5.64f, -5.74f, 0f);
                }
                else if (!isSouth && !isWest) //180
                {
                    stands.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
                    stands.transform.position = new Vector3(0f, 0f, 0f);
                }
                else //0
                {
                    stands.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                    stands.transform.position = new Vector3(0f, 0f, 0f);
                }
            }
            else
            {
                if (!isSouth && isWest) // 90
                {
                    stands.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
                    stands.transform.position = new Vector3(5.64f, 5.74f, 0f);
                }
                else if (isSouth && !isWest) //270
                {
                    stands.transform.localEulerAngles = new Vector3(0f, 0f, 270f);
                    stands.transform.position = new Vector3(-5.64f, -5.74f, 0f);
                }
                else if (!isSouth && !isWest) //180
                {
                    stands.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
                    stands.transform.position = new Vector3(0f, 0f, 0f);
                }
                else //0
                {
                    stands.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                    stands.transform.position = new Vector3(0f, 0f, 0f);
                }
            }

            #endregion

            // This is the capped row count, which is 0 when capacity is under one row.
            return row;

        }
        catch (Exception exc)
        {
            // The error is logged with the type and the current method name. The method then
            // returns 0 as if the stand were not built.
            Monitoring.Exception(exc, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }

        return 0;
    }
}
