/*
 * Serializable data shapes: a config holding a list of nickname records, each with an id and a
 * name, and user data holding one nickname.
 */
using System;
using UnityEngine;

[Serializable]
public class GameConfigData
{
    [SerializeField]
    public System.Collections.Generic.List<NickData> nick = new System.Collections.Generic.List<NickData>();
};
[Serializable]
public class NickData
{
    [SerializeField]
    public string _id = "";
    [SerializeField]
    public string nickName = "";
};

[Serializable]
public class UserData
{
    [SerializeField]
    public string nickName = "";
};
