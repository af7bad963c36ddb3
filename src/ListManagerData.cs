/*
 * Serializable holder that keeps every ManagerData in one list for GameData.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ListManagerData
{
    public List<ManagerData> listManager = new List<ManagerData>();
}
