/*
 * Declares two priority levels; Low orders below Normal as enum values.
 */
namespace sopcs
{
    public enum Priority { Low, Normal }
}
