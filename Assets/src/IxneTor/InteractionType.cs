/*
 * When an interaction fires: on pointer hover or on click.
 */
namespace IxneTor
{
    public enum InteractionType
    {
        onHover,
        onClick
    }
}
