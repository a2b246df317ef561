using Sfs2X.Entities.Data;

/// <summary>Base of the game's read-only views over a server SFSObject; subclasses refill their fields in UpdateObject.</summary>
public class SFSObjectWrapper<T> where T : SFSObjectWrapper<T>
{
    public ISFSObject rawObj { get; private set; }

    public SFSObjectWrapper(object obj)
    {
        rawObj = obj as ISFSObject;
        UpdateObject();
    }

    public virtual void UpdateObject()
    {
        // A missing object reads as an empty one, so every field takes its default.
        if (rawObj == null) rawObj = SFSObject.NewInstance();
    }
}
