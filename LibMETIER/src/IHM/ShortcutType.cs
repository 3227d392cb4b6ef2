/*
 * Shortcut actions with explicit codes 0 to 8: page navigation, pause, game speed and stopping the
 * simulation.
 */
namespace LibMETIER.IHM
{
    public enum ShortcutType
    {
        PreviousPage = 0,
        NextPage=1,
        PauseGame=2,
        IncreaseSpeedGame=3,
        DecreaseSpeedGame =4,
        StopSimulation=5,
        GameSpeed1=6,
        GameSpeed2=7,
        GameSpeed4=8
    }
}
