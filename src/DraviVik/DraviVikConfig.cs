/*
 * Serializable data holders for ad placement settings, where each position carries numeric flags
 * and an array of per-network key entries with a priority and a weight.
 */
using UnityEngine;

namespace DraviVik
{
    [System.Serializable]
    public class AdPositionConfig
    {
        public int enable;
        public int style;
        public int load_type;
        public int display_interval;
        public AdKeyConfig[] ads;
    }

    [System.Serializable]
    public class AdKeyConfig
    {
        public int ad_network; // 1 means facebook, 2 means google admob
        public string key;
        public int priority;
        public int weight;
        public int key_style;

        /// <summary>
        /// Sets only network, key and priority, so weight and key_style stay 0.
        /// </summary>
        public AdKeyConfig(int network, string key, int priority)
        {
            this.ad_network = network;
            this.key = key;
            this.priority = priority;
        }

        public bool IsFaceBook()
        {
            return ad_network == 1;
        }

        /// <summary>
        /// Any ad_network value other than 1 or 2 makes both checks false.
        /// </summary>
        public bool IsAdmob()
        {
            return ad_network == 2;
        }
    }
}
