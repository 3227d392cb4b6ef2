/*
 * Shows the icon for one scouting report item. SetItemIcon maps the item's TypeItem code to a
 * sprite in GameController.This.Sprites and hands that sprite's texture to imageScouting. Many
 * sprites are reached by two or more codes, and a code without a case makes it pass an empty
 * string to the same image instead.
 */
using LibMETIER.Scouting.Items;
using LibSVC;
using LibSVC.Scouting;
using UnityEngine;
using UnityEngine.UI;

public class ImageReportScoutController : MonoBehaviour
{

    public Image circleBackground;
    /// <summary>
    /// Target of SetItemIcon, which receives either a sprite texture or string.Empty.
    /// </summary>
    public ExtendedImageController imageScouting;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Needs a non-null item and GameController.This with its Sprites set, since both are used
    /// before any check.
    /// </summary>
    public void SetItemIcon(ItemScouting item)
    {
        // Stays null for any TypeItem without a case, which selects the empty-string branch below.
        Sprite spriteIcon = null;

        // Codes are matched exactly. Many cases pair a code from 1 to 30 with one from 75 to 100
        // for the same icon, so 1 and 75 both give Scouting_Polyvalence.
        switch (item.TypeItem)
        {
            case 1:
            case 75:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_Polyvalence;
                    break;
                }
            case 3:
            case 19:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_Friends;
                    break;
                }
            case 2:
            case 4:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_Potential;
                    break;
                }
            case 6:
            case 88:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_Height;
                    break;
                }
            case 7:
            case 26:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_Town;
                    break;
                }
            case 8:
            case 87:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_Regularity;
                    break;
                }
            // Four codes share the level icon.
            case 9:
            case 10:
            case 82:
            case 83:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_Level;
                    break;
                }
            // Progression has the single code 11, while Scouting_Regression uses 81 and
            // Scouting_Will_Regress uses 80.
            case 11:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_Progression;
                    break;
                }
            case 12:
            case 13:
            case 97:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_Experience;
                    break;
                }
            case 14:
            case 85:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_Injuries;
                    break;
                }
            case 15:
            case 89:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_Stamina;
                    break;
                }
            case 16:
            case 96:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_Rebounds;
                    break;
                }
            case 17:
            case 86:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_Defender;
                    break;
                }
            case 18:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_DefenderInsideOutside;
                    break;
                }
            case 20:
            case 84:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_TeamPlay;
                    break;
                }
            case 81:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_Regression;
                    break;
                }
            case 80:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_Will_Regress;
                    break;
                }
            case 5:
            case 79:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_Interested;
                    break;
                }
            case 77:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_Language;
                    break;
                }
            // Codes 21, 22 and 23 and their partners 94, 92 and 93 sit in separate cases, but
            // every one of them selects Scouting_Shoot, as do 21 and 94 above.
            case 21:
            case 94:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_Shoot;
                    break;
                }
            case 22:
            case 92:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_Shoot;
                    break;
                }
            case 23:
            case 93:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_Shoot;
                    break;
                }
            case 24:
            case 90:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_InsideShooting;
                    break;
                }
            case 25:
            case 91:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_Drive;
                    break;
                }
            case 27:
            case 76:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_FreeThrows;
                    break;
                }
            case 78:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_PotentialMax;
                    break;
                }
            // Scouting_WontCome is reached by 95 and 98, while 99 alone gives Scouting_NotPatient.
            case 95:
            case 98:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_WontCome;
                    break;
                }
            case 99:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_NotPatient;
                    break;
                }
            case 28:
            case 100:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_NotSociable;
                    break;
                }
            case 29:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_Hardworking;
                    break;
                }
            case 30:
                {
                    spriteIcon = GameController.This.Sprites.Scouting_AgeDifference;
                    break;
                }
            // Any other code, such as 0, 31 or 74, leaves spriteIcon null.
            default:
                {
                    break;
                }
        }
        // Only the sprite's texture is passed to SetPath, not the sprite object.
        if(spriteIcon!=null)
        {
            imageScouting.SetPath(spriteIcon.texture);
        }
        else
        {
            // Unmatched codes pass string.Empty to SetPath instead of a texture.
            imageScouting.SetPath(string.Empty);
        }


    }

}
