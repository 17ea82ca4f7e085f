/*
 * Pairs a base task row with an integer type.
 */
using GameServer.Model;

public class TasksList
{
    public int type;
    public Base_Task baseTask;
}
