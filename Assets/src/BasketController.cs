/*
 * Sets up one basket of the arena. It places the basket and its two shot-clock digit renderers at
 * an altitude chosen by arena type, mirroring the second basket, and shows a two-digit clock value
 * by swapping digit materials. Init ends by calling SetClockPossession.
 */
using LibMEMOIRE.Partie;
using LibTRANSVERSE.Helper;
using System;
using UnityEngine;
using Assets.Prefabs.Games;
using LibMEMOIRE.Options;
using LibMETIER.Calendrier;

public class BasketController : MonoBehaviour
{
    public Mesh Basket_Default;
    public Material Net_Basket_Default;
    public Material Glass_Basket_Default;
    public Material Basket_Basket_Default;

    public Material[] Digits;

    private Arena3DController _world;

    public MeshRenderer Digits_Units;
    public MeshRenderer Digits_Tens;

    /// <summary>
    /// Starts at -1 so that Init's call with 0 counts as a change and draws 00.
    /// </summary>
    private int _previous_temps_restant_24s = -1;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Init(Arena3DController arena3DController, bool isSecondBasket = false)
    {
        _world = arena3DController;

        this.GetComponent<MeshFilter>().mesh = this.Basket_Default;
        var mr = this.GetComponent<MeshRenderer>();
        var materials = mr.materials;
        // Material slots 0, 1 and 2 are the basket, net and glass; a renderer without the prefab's
        // three slots gets them.
        if (materials.Length < 3) System.Array.Resize(ref materials, 3);
        materials[0] = this.Basket_Basket_Default;
        materials[1] = this.Net_Basket_Default;
        materials[2] = this.Glass_Basket_Default;
        // The edited array is written back through mr.materials so the renderer uses the three
        // slots.
        mr.materials = materials;

        var tr = this.transform;
        var baseAltitude = -15.241f;
        switch (_world.ArenaType)
        {
            case ArenaType.Default:
                break;
            case ArenaType.NBA:
                baseAltitude = -15.522f;
                break;
        }
        // The second basket sits at the negated altitude and is turned -180° on X and Y, mirroring
        // the first across the origin; the digits follow the same placement.
        if (isSecondBasket == false)
        {
            tr.localPosition = new Vector3(0, baseAltitude, 0);
            tr.localEulerAngles = new Vector3(0, 0f, 0f);
            tr.localScale = new Vector3(1, 1, 1);
            this.Digits_Units.transform.localPosition = new Vector3(0, baseAltitude, 0);
            this.Digits_Tens.transform.localPosition = new Vector3(0, baseAltitude, 0);
            this.Digits_Units.transform.localEulerAngles = new Vector3(0, 0, 0);
            this.Digits_Tens.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        else
        {
            tr.localPosition = new Vector3(0, -baseAltitude, 0);
            tr.localEulerAngles = new Vector3(-180, -180, 0f);
            tr.localScale = new Vector3(1, 1, 1);
            this.Digits_Units.transform.localPosition = new Vector3(0, -baseAltitude, 0);
            this.Digits_Tens.transform.localPosition = new Vector3(0, -baseAltitude, 0);
            this.Digits_Units.transform.localEulerAngles = new Vector3(-180, -180, 0);
            this.Digits_Tens.transform.localEulerAngles = new Vector3(-180, -180, 0);
        }

        SetClockPossession(0);

    }

    /// <summary>
    /// Set the clock possession of arena
    /// </summary>
    /// <param name="nb">clock</param>
    public void SetClockPossession(int nb)
    {
        bool changed = false;

        // The new value is stored even when the digits are not drawn, so repeating it later does
        // nothing.
        if (this._previous_temps_restant_24s != nb)
        {
            this._previous_temps_restant_24s = nb;
            changed = true;
        }

        // A clock without its ten digit materials keeps its digits.
        if (changed && Digits.Length > 9)
        {

            // Décomposition des dizaines (2) et unités (1) en premier et second chiffre, à gauche et à droite
            int d1 = System.Convert.ToInt32(nb / 10);
            // Integer division splits the value; 24 gives d1 2 and d2 4.
            int d2 = nb - 10 * d1;

            if (d1 < 0)
                d1 = 0;

            // Clamping keeps both indexes in 0–9. 123 gives d1 12 → 9 and d2 3, showing 93; -5
            // gives d1 0 (truncation toward zero) and d2 -5 → 0.
            if (d1 > 9)
                d1 = 9;

            if (d2 < 0)
                d2 = 0;

            if (d2 > 9)
                d2 = 9;

            // Digits is indexed by digit value.
            this.Digits_Units.material = Digits[d2];
            this.Digits_Tens.material = Digits[d1];
        }

    }
}
