/*
 * Keeps two strings, parseId and parsePW, in a SavableSingleton subclass.
 */
using UnityEngine;
public class AccountSaveData : SavableSingleton<AccountSaveData>
{
    public string parseId;
    public string parsePW;
}
