// Stand-in for the Lockstep framework's Replay: a finished battle's commands per frame, serialized.
namespace Lockstep
{
    public class Replay
    {
        // protobuf of the recorded frames (only frames that had commands).
        public byte[] Content;
        // What the game needs to start the battle again (the game's battle parameters).
        public object battleParam;
    }
}
