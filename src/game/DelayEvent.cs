/*
 * Holds one pending delayed event: an id, a line, a wait, an hour, a riding character and string
 * and integer arguments. It can be written to and read back from a stream in one fixed field
 * order. The integer arguments are stored as a length prefix followed by the values.
 */
using java.io;
using kairo.unity.util;
using java.lang;

namespace game
{
    public class DelayEvent
    {
        public int delayId_;
        public int line_;
        public int wait_;
        public int hour_;

        public int rideChara_;
        public string args_;
        public int[] argi_;

        /// <summary>
        /// The default constructor leaves argi_ null and uses -1 for the delay id, the hour and the
        /// riding character.
        /// </summary>
        public DelayEvent()
        {
            delayId_ = -1;
            line_ = 0;
            wait_ = 0;
            hour_ = -1;
            rideChara_ = -1;
            args_ = string.Empty;
        }

        public DelayEvent(int delayId, int line, int wait, int hour, int rideChara, string args, int[] argi)
        {
            delayId_ = delayId;
            line_ = line;
            wait_ = wait;
            hour_ = hour;
            rideChara_ = rideChara;
            args_ = args;
            // The caller's array is copied, so changing it later does not affect this event. A
            // null argument stays null.
            argi_ = null;
            if (argi != null)
            {
                argi_ = new int[argi.Length];
                JSystem.Arraycopy(argi, 0, argi_, 0, argi_.Length);
            }
        }

        public void Serialize(OutputStream os)
        {
            StreamUtil.WriteInt(os, delayId_);
            StreamUtil.WriteInt(os, line_);
            StreamUtil.WriteInt(os, wait_);
            StreamUtil.WriteInt(os, hour_);
            StreamUtil.WriteInt(os, rideChara_);
            // A null args_ is written as an empty string, and a null argi_ as length 0. After
            // Deserialize, these come back as an empty string and an empty array, not null.
            StreamUtil.WriteString(os, args_ == null ? string.Empty : args_);
            if (argi_ == null)
            {
                StreamUtil.WriteInt(os, 0);
            }
            else
            {
                StreamUtil.WriteInt(os, argi_.Length);
                for (int i = 0; i < argi_.Length; ++i)
                {
                    StreamUtil.WriteInt(os, argi_[i]);
                }
            }
        }

        /// <summary>
        /// Fields must be read in exactly the order Serialize writes them. The length prefix
        /// decides how many integers are read into a newly allocated argi_.
        /// </summary>
        public void Deserialize(InputStream iss)
        {
            delayId_ = StreamUtil.ReadInt(iss);
            line_ = StreamUtil.ReadInt(iss);
            wait_ = StreamUtil.ReadInt(iss);
            hour_ = StreamUtil.ReadInt(iss);
            rideChara_ = StreamUtil.ReadInt(iss);
            args_ = StreamUtil.ReadString(iss);
            argi_ = new int[StreamUtil.ReadInt(iss)];
            for (int i = 0; i < argi_.Length; ++i)
            {
                argi_[i] = StreamUtil.ReadInt(iss);
            }
        }
    }
}
