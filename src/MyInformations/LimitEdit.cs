/*
 * Holds a set of byte and int settings (attack, bypass, gain, ratio, boost, release, threshold)
 * that pass through ISerializable; both directions hand the work to SerializerHelper, and the
 * parameterless constructor leaves every value at zero.
 */
using DCS_100.Model;
using System;
using System.Runtime.Serialization;

namespace DCS_100.MyInformations
{
    /// <summary>
    /// GetObjectData writes public properties and fields by name through SerializerHelper, and the
    /// protected constructor reads back those it finds.
    /// </summary>
    [Serializable]
    public class LimitEdit : ISerializable
    {
        public int Attack { get; set; }

        public byte Bypass { get; set; }

        public byte Gain { get; set; }

        public byte Ratio { get; set; }

        public byte Boost { get; set; }

        public int Release { get; set; }

        public byte Threshold { get; set; }
        
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Properties go first and fields second, the same order the protected constructor
            // reads them back in.
            SerializerHelper.SerializationPropertyHelper(info, this);
            SerializerHelper.SerializationFieldHelper(info, this);
        }

        /// <summary>
        /// Demands the serialization formatter permission before the runtime may rebuild an
        /// instance through this constructor.
        /// </summary>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        protected LimitEdit(SerializationInfo info, StreamingContext context)
        {
            SerializerHelper.DeserializationPropertyHelper(info, this);
            SerializerHelper.DeSerializationFieldHelper(info, this);
        }

        /// <summary>
        /// Used by the editor control's field initializer to get an all-zero instance.
        /// </summary>
        public LimitEdit()
        {
        }


    }
}
