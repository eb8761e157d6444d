/*
 * Serialized tables that map a name to actions on arrays of scene objects, plus a component that
 * runs them. A command string is split on commas, and its first token selects every entry with
 * that name, so entries that share a name all run. Reactions destroy, hide or show objects.
 * Scriptions call a method through SendMessage with a fixed int or string argument. Retranslations
 * forward the command's second token as the argument.
 */
using System;
using UnityEngine;

[Serializable]
public class MReactionObject
{
    public GameObject[] Object;
    public EReactionType ReactionType;
}

[Serializable]
public class MReaction
{
    public string NameReacting;
    public MReactionObject[] ReactionObjects;
}

[Serializable]
public class MScriptionObject
{
    public GameObject[] Object;
    public string FunctionName;
    /// <summary>
    /// Sent as the argument only when FunctionString is null or empty.
    /// </summary>
    public int FunctionValue;
    public string FunctionString;
}

[Serializable]
public class MScripting
{
    public string NameScript;
    public MScriptionObject[] ScriptionObjects;
}

[Serializable]
public class MRetranslationObject
{
    public GameObject[] Object;
    public string FunctionName;
}

[Serializable]
public class MRetranslation
{
    public string NameRetranslation;
    public MRetranslationObject[] RetranslationObjects;
}

public class GameReacting : MonoBehaviour
{
    public MReaction[] GameReactions;
    public MScripting[] GameScriptions;
    public MRetranslation[] GameRetranslations;

	void Start ()
    {
    }
    
    // Update is called once per frame
	void Update ()
    {
	}

    /// <summary>
    /// Only the first comma-separated token is matched, so "Door,Open" runs reactions named "Door";
    /// null or empty input does nothing.
    /// </summary>
    public void DoReacting(string _name)
    {
        if(string.IsNullOrEmpty(_name))
            return;
        
        string[] tokens = _name.Split(',');

        if(tokens.Length < 1)
            return;

        Debug.Log("Reacting: " + _name + "__" +UnityEngine.Random.Range(-999999, 9999990));
        for(int i = 0; i < GameReactions.Length; i++)
        {
            if(GameReactions[i].NameReacting == tokens[0])
            {
                Do(GameReactions[i]);
            }
        }
    }

    private void Do(MReaction _reaction)
    {
        for(int i = 0; i < _reaction.ReactionObjects.Length; i++)
        {
            for(int n = 0; n < _reaction.ReactionObjects[i].Object.Length; n++)
            {
                // There is no default case, so any other reaction type leaves the objects
                // unchanged.
                switch(_reaction.ReactionObjects[i].ReactionType)
                {
                    case EReactionType.ERT_DESTROY:
                        {
                            GameObject.Destroy(_reaction.ReactionObjects[i].Object[n]);
                        }
                        break;
                    case EReactionType.ERT_HIDE:
                        {
                            _reaction.ReactionObjects[i].Object[n].SetActiveRecursively(false);
                        }
                        break;
                    case EReactionType.ERT_SHOW:
                        {
                            _reaction.ReactionObjects[i].Object[n].SetActiveRecursively(true);
                        }
                        break;
                }
            }
        }
    }

    public void DoScripting(string _name)
    {
        if (string.IsNullOrEmpty(_name))
            return;

        string[] tokens = _name.Split(',');

        if (tokens.Length < 1)
            return;
        
        for (int i = 0; i < GameScriptions.Length; i++)
        {
            if (GameScriptions[i].NameScript == tokens[0])
            {
                Do(GameScriptions[i]);
            }
        }
    }
    
    private void Do(MScripting _script)
    {
        for (int i = 0; i < _script.ScriptionObjects.Length; i++)
        {
            for (int n = 0; n < _script.ScriptionObjects[i].Object.Length; n++)
            {
                // The argument is FunctionString when it is set, otherwise the boxed int
                // FunctionValue; tokens after the first are not passed.
                _script.ScriptionObjects[i].Object[n].SendMessage(_script.ScriptionObjects[i].FunctionName, string.IsNullOrEmpty(_script.ScriptionObjects[i].FunctionString) ? _script.ScriptionObjects[i].FunctionValue : (object)_script.ScriptionObjects[i].FunctionString);
            }
        }
    }

    public void DoRetranslation(string data)
    {
        if (string.IsNullOrEmpty(data))
            return;

        string[] tokens = data.Split(',');
        // Requires exactly one comma: "Door,Open" forwards "Open", while "Door" or
        // "Door,Open,Fast" does nothing.
        if (tokens.Length != 2)
            return;
        for(int i = 0; i < GameRetranslations.Length; i++)
        {
            if(GameRetranslations[i].NameRetranslation == tokens[0])
            {
                Do(GameRetranslations[i], tokens[1]);
            }
        }
    }

    private void Do(MRetranslation _retrans, string _params)
    {
        for (int i = 0; i < _retrans.RetranslationObjects.Length; i++)
        {
            for (int n = 0; n < _retrans.RetranslationObjects[i].Object.Length; n++)
            {
                _retrans.RetranslationObjects[i].Object[n].SendMessage(_retrans.RetranslationObjects[i].FunctionName, _params);
            }
        }
    }

    public void DoReactingScripting(string _name)
    {
        DoReacting(_name);
        DoScripting(_name);
    }

    /// <summary>
    /// Reacting needs only the first token, but retranslation also needs a second one, so a plain
    /// name triggers reactions alone.
    /// </summary>
    public void DoReactingRetranslation(string _name)
    {
        DoReacting(_name);
        DoRetranslation(_name);
    }

    /// <summary>
    /// All three run in this order on the same string; with "Door" the retranslation step is
    /// skipped.
    /// </summary>
    public void DoAll(string _name)
    {
        DoReacting(_name);
        DoScripting(_name);
        DoRetranslation(_name);
    }
}
