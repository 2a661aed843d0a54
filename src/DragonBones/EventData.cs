namespace DragonBones
{
    /** @private */
    public delegate void ListenerDelegate<T>(string type, T eventObject);
}
