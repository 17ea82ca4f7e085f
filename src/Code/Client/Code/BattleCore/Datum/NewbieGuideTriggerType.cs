/*
 * Three newbie guide triggers; System_open is zero, so a default value means it.
 */
namespace Client
{
    public enum NewbieGuideTriggerType
    {
        System_open = 0,
        Dialog_end = 1,
        Enter_Scene=2
    }
}
