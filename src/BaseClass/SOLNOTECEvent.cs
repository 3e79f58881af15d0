/*
 * An event the driver registers with the host; Trigger makes the host run it.
 */
namespace SOLNOTEC.BaseClass
{
    using SOLNOTEC.SDK.Extension;

    public class SOLNOTECEvent
    {
        readonly CPLLCSDKExtension owner;
        public readonly string Id;

        public SOLNOTECEvent(CPLLCSDKExtension owner, string id, string description, bool visible)
        {
            this.owner = owner;
            Id = id;
            owner.resources.Events[id] = description;
        }

        public static void Remove(CPLLCSDKExtension owner, string id)
        {
            owner.resources.Events.TryRemove(id, out _);
        }

        public void Trigger()
        {
            owner.resources.TriggeredEvents.Enqueue(Id);
        }
    }
}
