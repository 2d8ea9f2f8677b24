/*
 * Stand-in for Unity's AudioMixer: it keeps the values of its exposed parameters, which its asset
 * file lists one a line.
 */
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> m_Parameters = new Dictionary<string, float>();

        internal AudioMixer(IEnumerable<string> exposedParameters)
        {
            foreach (string parameter in exposedParameters)
            {
                if (parameter.Trim().Length > 0)
                {
                    m_Parameters[parameter.Trim()] = 0.0f;
                }
            }
        }

        public bool SetFloat(string name, float value)
        {
            if (!m_Parameters.ContainsKey(name))
            {
                return false;
            }
            m_Parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return m_Parameters.TryGetValue(name, out value);
        }
    }
}
