/*
 * Controls how a 3D character looks and how it hands off its ball. Awake finds the Animator if
 * none was set and turns off collisions on the Rigidbody. SetHaircut first hides every hair and
 * beard object. It then shows at most one haircut and one beard, chosen by their codes, and tints
 * both with the same color from Coiffures_CONSTANTES. ShowAnimationBall passes ball display
 * requests on to the GameSimulationController in gameSimulation, so that field must be set from
 * code first. GetSkinColor turns a skin code into an RGB tint for subclasses.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LibCONSTANTES.Humains;
using LibMETIER.IHM;

public class Human3DController : MonoBehaviour
{
    /// <summary>
    /// If this is left unassigned in the inspector, Awake looks it up on this same GameObject.
    /// </summary>
    public Animator animator;
    public SkinnedMeshRenderer meshRenderer;
    public GameObject ballAssociated;
    /// <summary>
    /// Awake uses this without a null check, so it has to be assigned in the inspector.
    /// </summary>
    public Rigidbody Rigidbody;

    /// <summary>
    /// Any of these renderer fields may be left empty. SetHaircut checks each one for null before
    /// hiding it, and checks the chosen one before showing it.
    /// </summary>
    public Renderer Hair_Men_Afro;
    public Renderer Hair_Men_Tied;
    public Renderer Hair_Men_SmallMohawk;
    public Renderer Hair_Men_Dreads;
    public Renderer Hair_Men_Iroquois;
    public Renderer Hair_Men_Iroquois_Short;
    public Renderer Hair_Men_Long;
    public Renderer Hair_Men_Messy;
    public Renderer Hair_Men_Messy_Long;
    public Renderer Hair_Men_HalfLong;
    public Renderer Hair_Men_ShortHair;
    public Renderer Beard_Men;

    public Renderer Hair_Women_Afro;
    public Renderer Hair_Women_Tied;
    public Renderer Hair_Women_SmallMohawk;
    public Renderer Hair_Women_Dreads;
    public Renderer Hair_Women_Long;
    public Renderer Hair_Women_Messy;
    public Renderer Hair_Women_HalfLong;

    [NonSerialized]
    public GameSimulationController gameSimulation;
    private void Awake()
    {
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
        // Collision detection is turned off as soon as the component wakes, before any Start or
        // Update.
        Rigidbody.detectCollisions = false;
    }
    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /// <summary>
    /// Works in two passes. The first pass hides every assigned hair and beard object, so nothing
    /// from an earlier call stays visible. The second pass shows the single renderer picked for
    /// typeCoiffure and the one picked for typeBarbe. For example, typeCoiffure 7 with typeBarbe 5
    /// shows Hair_Men_Messy_Long and Beard_Men, both tinted with the color for couleurCheveux.
    /// </summary>
    public void SetHaircut(byte sexe, byte typeCoiffure, byte typeBarbe, byte couleurCheveux)
    {
        if(Hair_Men_Afro != null)
        {
            Hair_Men_Afro.gameObject.SetActive(false);
        }
        if (Hair_Men_Tied != null)
        {
            Hair_Men_Tied.gameObject.SetActive(false);
        }
        if (Hair_Men_SmallMohawk != null)
        {
            Hair_Men_SmallMohawk.gameObject.SetActive(false);
        }
        if (Hair_Men_Dreads != null)
        {
            Hair_Men_Dreads.gameObject.SetActive(false);
        }
        if (Hair_Men_Iroquois != null)
        {
            Hair_Men_Iroquois.gameObject.SetActive(false);
        }
        if (Hair_Men_Long != null)
        {
            Hair_Men_Long.gameObject.SetActive(false);
        }
        if (Hair_Men_Messy != null)
        {
            Hair_Men_Messy.gameObject.SetActive(false);
        }
        if (Hair_Men_Messy_Long != null)
        {
            Hair_Men_Messy_Long.gameObject.SetActive(false);
        }
        if (Hair_Men_HalfLong != null)
        {
            Hair_Men_HalfLong.gameObject.SetActive(false);
        }
        if (Beard_Men != null)
        {
            Beard_Men.gameObject.SetActive(false);
        }
        if(Hair_Men_Iroquois_Short != null)
        {
            Hair_Men_Iroquois_Short.gameObject.SetActive(false);
        }
        if (Hair_Men_ShortHair != null)
        {
            Hair_Men_ShortHair.gameObject.SetActive(false);
        }
        if (Hair_Women_Afro != null)
        {
            Hair_Women_Afro.gameObject.SetActive(false);
        }
        if (Hair_Women_Tied != null)
        {
            Hair_Women_Tied.gameObject.SetActive(false);
        }
        if (Hair_Women_SmallMohawk != null)
        {
            Hair_Women_SmallMohawk.gameObject.SetActive(false);
        }
        if (Hair_Women_Dreads != null)
        {
            Hair_Women_Dreads.gameObject.SetActive(false);
        }
        if (Hair_Women_Long != null)
        {
            Hair_Women_Long.gameObject.SetActive(false);
        }
        if (Hair_Women_Messy != null)
        {
            Hair_Women_Messy.gameObject.SetActive(false);
        }
        if (Hair_Women_HalfLong != null)
        {
            Hair_Women_HalfLong.gameObject.SetActive(false);
        }
        // Stays null for codes 0, 1, 5, 15, 16 and any code not listed, which leaves no haircut
        // visible. Several codes share one renderer: 2, 6, 17 and 18 all pick Hair_Men_Afro, and
        // 11 and 12 both pick Hair_Men_ShortHair.
        Renderer coiffure = null;
        switch (typeCoiffure)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                coiffure = Hair_Men_Afro;
                break;
            case 3:
                coiffure = Hair_Men_SmallMohawk;
                break;
            case 4:
                coiffure = Hair_Men_Messy;
                break;
            case 5:
                break;
            case 6:
                coiffure = Hair_Men_Afro;
                break;
            case 7:
                coiffure = Hair_Men_Messy_Long;
                break;
            case 8:
                coiffure = Hair_Men_Dreads;
                break;
            case 9:
                coiffure = Hair_Men_Tied;
                break;
            case 10:
                coiffure = Hair_Men_Long;
                break;
            case 11:
                coiffure = Hair_Men_ShortHair;
                break;
            case 12:
                coiffure = Hair_Men_ShortHair;
                break;
            case 13:
                coiffure = Hair_Men_Iroquois;
                break;
            case 14:
                coiffure = Hair_Men_HalfLong;
                break;
            case 15:
                break;
            case 16:
                break;
            case 17:
                coiffure = Hair_Men_Afro;
                break;
            case 18:
                coiffure = Hair_Men_Afro;
                break;


            // Codes 100 to 109 pick from the Hair_Women renderers. For example, 100, 101 and 104
            // all show Hair_Women_Tied, and 103, 105 and 106 all show Hair_Women_HalfLong.
            case 100:
                coiffure = Hair_Women_Tied;
                break;
            case 101:
                coiffure = Hair_Women_Tied;
                break;
            case 102:
                coiffure = Hair_Women_Dreads;
                break;
            case 103:
                coiffure = Hair_Women_HalfLong;
                break;
            case 104:
                coiffure = Hair_Women_Tied;
                break;
            case 105:
                coiffure = Hair_Women_HalfLong;
                break;
            case 106:
                coiffure = Hair_Women_HalfLong;
                break;
            case 107:
                coiffure = Hair_Women_Long;
                break;
            case 108:
                coiffure = Hair_Women_Afro;
                break;
            case 109:
                coiffure = Hair_Women_Afro;
                break;
            default:
                break;
        }
        // Reading Renderer.material makes Unity give this renderer its own material instance, so
        // the tint applies to this character only.
        if (coiffure != null)
        {
            coiffure.gameObject.SetActive(true);
            coiffure.material.color = GetCouleurCheveux(couleurCheveux);
        }
        Renderer beardRenderer = null;
        // Only beard codes 4, 5 and 6 show Beard_Men. Any other value leaves the beard hidden
        // after the first pass.
        switch (typeBarbe)
        {
            case 4:
                beardRenderer = Beard_Men;
                break;
            case 5:
                beardRenderer = Beard_Men;
                break;
            case 6:
                beardRenderer = Beard_Men;
                break;
        }
        if (beardRenderer != null)
        {
            beardRenderer.gameObject.SetActive(true);
            beardRenderer.material.color = GetCouleurCheveux(couleurCheveux);
        }
    }
    private Color GetCouleurCheveux(byte couleur_cheveux)
    {
        Color couleur = new Color(0.498f, 0.376f, 0.254f);

        // The color comes from the lookup in Coiffures_CONSTANTES, and SetHaircut uses the same
        // result for both hair and beard.
        couleur = Coiffures_CONSTANTES.RechercherCouleurFromTypeCouleur(couleur_cheveux);

        return couleur;
    }

    /// <summary>
    /// Return skin color from IDB Skin ID. Currently only 4 skin tone
    /// </summary>
    /// <param name="skin_color"></param>
    /// <returns></returns>
    protected Color GetSkinColor(byte skin_color)
    {
        // White (1, 1, 1) is returned for any code not in the switch. Codes 20 and 30 share one
        // tint, and every result has alpha 0.
        float r = 1f;
        float g = 1f;
        float b = 1f;
        switch (skin_color)
        {
            case 20:
            case 30:
                r = 0.697f;
                g = 0.704f;
                b = 0.756f;
                break;
            case 40:
                r = 0.443f;
                g = 0.449f;
                b = 0.504f;
                break;
            case 50:
                r = 0.283f;
                g = 0.284f;
                b = 0.296f;
                break;
            case 60:
                r = 0.859f;
                g = 0.935f;
                b = 0.986f;
                break;
            default:
                break;
        }
        return new Color(r, g, b, 0f);
    }

    public void HideAnimationBall(UnityEngine.Object ball)
    {
        if(ballAssociated != null && gameSimulation != null)
        {
        }
    }
    public void ShowAnimationBall(UnityEngine.Object ball)
    {
        // The || stops early: when ballAssociated is inactive, the world ball's parent is never
        // read. Otherwise a request is made only if the world ball is not parented under
        // ballAssociated.
        if (ballAssociated != null && gameSimulation != null)
        {
            if(!ballAssociated.activeInHierarchy || gameSimulation.World.Ball.transform.parent.gameObject != ballAssociated)
            {
                gameSimulation.ShowAnimationBall(this);
            }
        }
    }
}
