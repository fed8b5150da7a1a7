/*
 * Pairs an integer type code with a list of users.
 */
using System;
using System.Collections.Generic;
using MsgPack.Serialization;

[Serializable]
public class UpdatePeerData {
    public int type;
    public List<UserData> users;
}
