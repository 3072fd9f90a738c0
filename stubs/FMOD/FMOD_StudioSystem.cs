// Stand-in for the FMOD Studio sound system: events are played by path and each sound is logged.
using UnityEngine;

namespace FMOD.Studio
{
    public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }

    public class EventInstance
    {
        private readonly string path;

        internal EventInstance(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// Only logs. The real FMOD start plays the event and returns a RESULT code, which this
        /// void method has none of.
        /// </summary>
        public void start()
        {
            Debug.Log("FMOD start " + path);
        }

        public void stop(STOP_MODE mode)
        {
            Debug.Log("FMOD stop " + path);
        }

        public void release()
        {
            Debug.Log("FMOD release " + path);
        }

        public void setParameterValue(string name, float value)
        {
            Debug.Log("FMOD setParameterValue " + path + " " + name + "=" + value);
        }
    }
}

public class FMOD_StudioSystem
{
    public static readonly FMOD_StudioSystem instance = new FMOD_StudioSystem();

    public FMOD.Studio.EventInstance GetEvent(string path)
    {
        return new FMOD.Studio.EventInstance(path);
    }

    public void PlayOneShot(string path, Vector3 position)
    {
        Debug.Log("FMOD oneshot " + path);
    }
}
