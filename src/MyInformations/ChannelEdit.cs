/*
 * Defines serializable copies of an equaliser channel: EqualizerEdit holds one band's filter,
 * frequency, gain and Q indices plus its bypass flag, and ChannelEdit holds an array of them. Both
 * implement ISerializable by handing the SerializationInfo to SerializerHelper in both directions,
 * so that helper decides what is written and read back. ToNewChannelEdit converts a CHEdit into
 * this form band by band.
 */
using DCS_100.Model;
using Lib.Controls;
using System;
using System.Runtime.Serialization;

namespace DCS_100.MyInformations
{
    /// <summary>
    /// One equaliser band as saved to file; serialized by name like LimitEdit.
    /// </summary>
    [Serializable]
    public class EqualizerEdit : ISerializable
    {
        public byte FilterIndex { get; set; }

        public int FreqIndex { get; set; }

        public int GainIndex { get; set; }

        public byte QFactorIndex { get; set; }

        public byte Bypass { get; set; }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializerHelper.SerializationPropertyHelper(info, this);
        }

        /// <summary>
        /// The formatter calls this constructor when it reads the object back; it is protected, as
        /// the ISerializable pattern expects.
        /// </summary>
        protected EqualizerEdit(SerializationInfo info, StreamingContext context)
        {
            SerializerHelper.DeserializationPropertyHelper(info, this);
        }

        public EqualizerEdit()
        {
        }
    }

    /// <summary>
    /// The bands of one channel's equaliser as saved to file.
    /// </summary>
    [Serializable]
    public class ChannelEdit : ISerializable
    {
        public EqualizerEdit[] EqualizerEdits { get; set; }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializerHelper.SerializationPropertyHelper(info, this);
        }

        protected ChannelEdit(SerializationInfo info, StreamingContext context)
        {
            SerializerHelper.DeserializationPropertyHelper(info, this);
        }

        /// <summary>
        /// The slots start as null; ToNewChannelEdit fills every one of them.
        /// </summary>
        public ChannelEdit(int bands)
        {
            EqualizerEdits = new EqualizerEdit[bands];
        }
    }

    public static class ExtendedConvert
    {
        public static ChannelEdit ToNewChannelEdit(this CHEdit chEdit)
        {
            // The array has the same length as m_eqEdit, so source band i becomes
            // EqualizerEdits[i], and an empty source gives an empty array.
            ChannelEdit channelEdit = new ChannelEdit(chEdit.m_eqEdit.Length);
            for (int i = 0; i < chEdit.m_eqEdit.Length; i++)
            {
                EQEdit eq = chEdit.m_eqEdit[i];
                channelEdit.EqualizerEdits[i] = new EqualizerEdit
                {
                    FilterIndex = eq.eq_Filterindex,
                    FreqIndex = eq.eq_freqindex,
                    GainIndex = eq.eq_gainindex,
                    QFactorIndex = eq.eq_qfactorindex,
                    Bypass = eq.eq_byPass
                };
            }
            return channelEdit;
        }
    }
}
