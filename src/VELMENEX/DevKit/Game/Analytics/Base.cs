/*
 * Declares abstract KBI hooks for logging custom events and for marking page begin and end, each
 * taking a Param with an id.
 */
using UnityEngine;

namespace VELMENEX.DevKit.Game.Analytics
{
    public abstract class AEvent : KBI<AEvent>
    {
        public abstract void Event(Param param);
    }

    public abstract class APageBegin : KBI<APageBegin>
    {
        public abstract void PageBegin(Param param);
    }

    public abstract class APageEnd : KBI<APageEnd>
    {
        public abstract void PageEnd(Param param);
    }

    public class Param
    {
        public string id;
    }
}
