/// <summary>
/// Message recipients; its sole member, Mst_AllPeople, is 0.
/// </summary>
public enum MessageSendTarget
{
    Mst_AllPeople
}
