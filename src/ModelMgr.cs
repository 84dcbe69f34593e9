/*
 * Holds a public list of model name strings and adds no behaviour to ClassBase.
 */
using UnityEngine;
using System.Collections.Generic;


public class ModelMgr : ClassBase
{
    public List<string> ModelList = new List<string>();
}
