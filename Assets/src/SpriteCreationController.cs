/*
 * Holds sprites, materials and textures assigned in the Inspector and exposed as public fields,
 * grouped by screen under Header labels, plus one lookup that maps a percentage to a star-rating
 * sprite. Nothing is loaded or created at run time: every field stays null until assigned in the
 * Inspector, and a null one reaches callers as is. GetStarSpriteFromPercentage picks among the
 * eleven Stars_ fields in half-star steps, so all of them must be set for every range to yield an
 * image.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteCreationController : MonoBehaviour
{

    /// <summary>
    /// Unity serializes these fields by name, so renaming one drops its Inspector assignment unless
    /// FormerlySerializedAs is added; Header and Space only group fields in the Inspector and
    /// change nothing at run time.
    /// </summary>
    [Header("design sprites"), Space]
    public Sprite                   PlayMusicButton;
    public Sprite                   PauseMusicButton;

    [Header("Player sprites"), Space]
    public Sprite                   Player_Attribute_3pts;
    public Sprite                   Player_Attribute_2pts;
    public Sprite                   Player_Attribute_LF;
    public Sprite                   Player_Attribute_Pass;
    public Sprite                   Player_Attribute_Dribble;
    public Sprite                   Player_Attribute_Drive;
    public Sprite                   Player_Attribute_InsideShot;
    public Sprite                   Player_Attribute_CreationShot;
    public Sprite                   Player_Attribute_Off_Reb;
    public Sprite                   Player_Attribute_Def_Reb;
    public Sprite                   Player_Attribute_Inside_Defense;
    public Sprite                   Player_Attribute_Outside_Defense;
    public Sprite                   Player_Attribute_Steal;
    public Sprite                   Player_Attribute_Block;
    public Sprite                   Player_Attribute_Collective;
    public Sprite                   Player_Attribute_SangFroid;
    public Sprite                   Player_Attribute_Placement;
    public Sprite                   Player_Attribute_Stamina;
    public Sprite                   Player_Attribute_Speed;
    public Sprite                   Player_Attribute_Influence;
    public Sprite                   Player_Attribute_Regularity;
    public Sprite                   Player_Attribute_Experience;
    public Sprite                   Player_Attribute_Jump;
    public Sprite                   Player_Attribute_Puissance;
    public Sprite                   Player_Attribute_Acceleration;
    public Sprite                   Player_Attribute_Explosivity;

    [Header("Standings sprites"), Space]
    public Sprite                   Standings_Progression_UP;
    public Sprite                   Standings_Progression_DOWN;

    [Header("Scouting sprites"), Space]
    public Sprite                   Scouting_Polyvalence;
    public Sprite                   Scouting_Friends;
    public Sprite                   Scouting_Potential;
    public Sprite                   Scouting_Height;
    public Sprite                   Scouting_Town;
    public Sprite                   Scouting_Regularity;
    public Sprite                   Scouting_Level;
    public Sprite                   Scouting_Progression;
    public Sprite                   Scouting_Experience;
    public Sprite                   Scouting_Injuries;
    public Sprite                   Scouting_Stamina;
    public Sprite                   Scouting_Rebounds;
    public Sprite                   Scouting_Defender;
    public Sprite                   Scouting_DefenderInsideOutside;
    public Sprite                   Scouting_TeamPlay;
    public Sprite                   Scouting_Regression;
    public Sprite                   Scouting_Will_Regress;
    public Sprite                   Scouting_Interested;
    public Sprite                   Scouting_Language;
    public Sprite                   Scouting_Shoot;
    public Sprite                   Scouting_InsideShooting;
    public Sprite                   Scouting_Drive;
    public Sprite                   Scouting_FreeThrows;
    public Sprite                   Scouting_PotentialMax;
    public Sprite                   Scouting_WontCome;
    public Sprite                   Scouting_NotPatient;
    public Sprite                   Scouting_NotSociable;
    public Sprite                   Scouting_Hardworking;
    public Sprite                   Scouting_AgeDifference;

    [Header("Games sprites"), Space]
    public Sprite                       Game_ButtonSpeed_pause;
    public Sprite                       Game_ButtonSpeed_x1;
    public Sprite                       Game_ButtonSpeed_x2;
    public Sprite                       Game_ButtonSpeed_x4;
    public Sprite                       Game_ButtonSpeed_simulate_quarter;
    public Sprite                       Game_ButtonSpeed_simulate_game;
    public Sprite                       Game_3pts_made;
    public Sprite                       Game_2pts_made;
    public Sprite                       Game_lf_made;
    public Sprite                       Game_3pts_missed;
    public Sprite                       Game_2pts_missed;
    public Sprite                       Game_lf_missed;
    public Sprite                       Game_foul_defensive;
    public Sprite                       Game_foul_offensive;
    public Sprite                       Game_foul_drawn;
    public Sprite                       Game_assist;
    public Sprite                       Game_steal;
    public Sprite                       Game_block;
    public Sprite                       Game_blocked_shot;
    public Sprite                       Game_turnover;
    public Sprite                       Game_rebound;
    public Sprite                       Game_player_onfire;
    public Sprite                       Game_player_cold;

    /// <summary>
    /// Two numbered series: the _5 names run from 0 to 5, six sprites, and the _6 names from 0 to
    /// 6, seven sprites. They are separate fields, not an array, so callers pick the field by name
    /// rather than by index.
    /// </summary>
    public Sprite                       foul_0_5;
    public Sprite                       foul_1_5;
    public Sprite                       foul_2_5;
    public Sprite                       foul_3_5;
    public Sprite                       foul_4_5;
    public Sprite                       foul_5_5;
    public Sprite                       foul_0_6;
    public Sprite                       foul_1_6;
    public Sprite                       foul_2_6;
    public Sprite                       foul_3_6;
    public Sprite                       foul_4_6;
    public Sprite                       foul_5_6;
    public Sprite                       foul_6_6;

    /// <summary>
    /// Size and order come from the Inspector; callers indexing it must stay below its Length.
    /// </summary>
    public Texture[]                    NumbersPlayers;
    [Space]
    public Material                     Player_Male_Texture_1;
    public Material                     Player_Female_Texture_1;

    [Space]
    public Sprite                       Basket_2D;
    [Header("Geography sprites"), Space]
    public Sprite[]                     Countries;
    [Header("stars sprites"), Space]
    public Sprite                       Stars_0;
    public Sprite                       Stars_0_5;
    public Sprite                       Stars_1;
    public Sprite                       Stars_1_5;
    public Sprite                       Stars_2;
    public Sprite                       Stars_2_5;
    public Sprite                       Stars_3;
    public Sprite                       Stars_3_5;
    public Sprite                       Stars_4;
    public Sprite                       Stars_4_5;
    public Sprite                       Stars_5;

    [Header("tooltips sprites"), Space]
    public Sprite                       Tooltip_left_bottom_arrow;
    public Sprite                       Tooltip_right_bottom_arrow;
    public Sprite                       Tooltip_left_top_arrow;
    public Sprite                       Tooltip_right_top_arrow;

    [Header("line chart sprites"), Space]
    public Sprite                       LineChart_SpriteLine;
    public Sprite                       LineChart_SpriteMarker;

    [Header("charts sprites"), Space]
    public Sprite                       Charg_Axis_Arrow;

    [Header("button sprites"), Space]
    public Sprite                       ButtonAdd;
    public Sprite                       ButtonRemove;
    public Sprite                       ButtonAcceptContract;
    public Sprite                       ButtonRefuseContract;
    public Sprite                       ButtonNegotiatecontract;
    public Sprite                       ButtonBackgroundRound;
    public Sprite                       ButtonBorderRound;
    public Sprite                       ButtonNext;

    [Header("email sprites"), Space]
    public Sprite                       MailPriority_0;
    public Sprite                       MailPriority_1;
    public Sprite                       MailPriority_2;
    [Header("Other sprites"), Space]
    public Sprite                       circle;


    /// <summary>
    /// Walks the thresholds from the top, so the first one the value meets wins and each band
    /// includes its lower bound: 95 and up gives five stars, 85 up to 95 four and a half, and so on
    /// down to 10 up to 20 for half a star, with anything under 10, negatives included, giving
    /// none. Values above 100 still give five stars, and NaN fails every comparison and falls
    /// through to Stars_0. Bands are uneven: 77 to 85 spans eight points while 10 to 20 spans ten.
    /// </summary>
    public Sprite   GetStarSpriteFromPercentage(double pourcentage)
    {
        Sprite temp = Stars_0;

        // For 72.5 the checks for 95, 85 and 77 fail and 67 succeeds, so Stars_3_5 is returned;
        // 59.0 sits exactly on a bound and gives Stars_3.
        if (pourcentage >= 95)
            temp    = Stars_5;
        else if (pourcentage >= 85)
            temp    = Stars_4_5;
        else if (pourcentage >= 77)
            temp    = Stars_4;
        else if (pourcentage >= 67)
            temp    = Stars_3_5;
        else if (pourcentage >= 59)
            temp    = Stars_3;
        else if (pourcentage >= 50)
            temp    = Stars_2_5;
        else if (pourcentage >= 40)
            temp    = Stars_2;
        else if (pourcentage >= 30)
            temp    = Stars_1_5;
        else if (pourcentage >= 20)
            temp    = Stars_1;
        else if (pourcentage >= 10)
            temp    = Stars_0_5;
        else
            temp    = Stars_0;

        // Null if the chosen Stars_ field was never assigned in the Inspector, so callers cannot
        // count on an image.
        return temp;
    }
}
