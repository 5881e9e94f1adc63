/*
 * Models one typed, editable parameter for a WPF list. It keeps the confirmed Value beside a
 * pending UpdateValue and a Min/Max range, and raises PropertyChanged so bindings refresh.
 * ParamTypeDictionary ties each ParamType to a CLR numeric type, and reflection on that type's
 * name picks the matching Convert or BitConverter method, so one code path serves every type. The
 * static helpers turn a float into a typed value, either by reinterpreting its bytes or by numeric
 * conversion. UpdatedValue_ConvertToFloat packs UpdateValue back into a float's bytes, and each
 * write to Value or UpdateValue compares the two to set the Updated flag and the status icon.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SydeNex
{
    public class Param : INotifyPropertyChanged
    {
        /// <summary>
        /// The CLR type's Name (Byte, SByte, Int16, Single, Double and so on) is pasted into
        /// "To{Name}" to find Convert and BitConverter methods, and its static MinValue and
        /// MaxValue fields give the default range.
        /// </summary>
        public static readonly Dictionary<ParamType, Type> ParamTypeDictionary = new Dictionary<ParamType, Type>()
        {
            { ParamType.UInt8,typeof(byte)},
            { ParamType.Int8,typeof(sbyte)},
            { ParamType.UInt16,typeof(ushort)},
            { ParamType.Int16,typeof(short)},
            { ParamType.UInt32,typeof(uint)},
            { ParamType.Int32,typeof(int)},
            { ParamType.UInt64,typeof(ulong)},
            { ParamType.Int64,typeof(long)},
            { ParamType.Float,typeof(float)},
            { ParamType.Double,typeof(double)},
        };
        /// <summary>
        /// Codes start at 1, so default(ParamType), which is 0, has no entry in ParamTypeDictionary
        /// and any lookup with it throws KeyNotFoundException.
        /// </summary>
        public enum ParamType : int
        {
            UInt8 = 1,
            Int8 = 2,
            UInt16 = 3,
            Int16 = 4,
            UInt32 = 5 ,
            Int32 = 6,
            UInt64 = 7 ,
            Int64 = 8,
            Float = 9,
            Double = 10
        }

        /// <summary>
        /// Reinterprets the float's raw bytes in machine order rather than its numeric value: byte
        /// types take only the first byte, and the others call BitConverter.To&lt;Type&gt; at
        /// offset 0, so Int16 reads the first two of the four bytes.
        /// </summary>
        public static IComparable ConvertToIComparable(ParamType paramType, float value)
        {
            string typeName = ParamTypeDictionary[paramType].Name;
            if (paramType == ParamType.Int8 || paramType == ParamType.UInt8)
            {
                if (paramType == ParamType.Int8) return (sbyte)BitConverter.GetBytes(value)[0];
                else return BitConverter.GetBytes(value)[0];
            }
            else
            {
                return (IComparable)typeof(BitConverter).GetMethod($"To{typeName}", new Type[] { typeof(byte[]), typeof(int) }).Invoke(null, new object[] { BitConverter.GetBytes(value), 0 });
            }
        }
        /// <summary>
        /// Converts the numeric value instead, and the two paths round differently: for Int8, 3.7f
        /// is cast and truncates to 3, while for Int16 Convert.ToInt16 rounds 3.7f to 4.
        /// </summary>
        public static IComparable ValueConvertToIComparable(ParamType paramType, float value)
        {
            string typeName = ParamTypeDictionary[paramType].Name;
            if (paramType == ParamType.Int8 || paramType == ParamType.UInt8)
            {
                if (paramType == ParamType.Int8) return (sbyte)value;
                else return (byte)value;
            }
            else
            {
                return (IComparable)typeof(Convert).GetMethod($"To{typeName}", new Type[] { typeof(float) }).Invoke(null, new object[] { value });
            }
        }
        /// <summary>
        /// Reverses ConvertToIComparable for the pending value: its bytes go into the low positions
        /// of a four-byte buffer that is read back as a float.
        /// </summary>
        public float UpdatedValue_ConvertToFloat()
        {
            if (paramType == ParamType.Int8 || paramType == ParamType.UInt8)
            {
                // Convert.ToInt32 unboxes either byte type; the unchecked byte cast keeps the bit
                // pattern, so sbyte -1 becomes 255 in byte 0.
                return BitConverter.ToSingle(new byte[4] { (byte)Convert.ToInt32(UpdateValue), 0, 0, 0 }, 0);
            }
            else
            {
                byte[] bytes = (byte[])typeof(BitConverter).GetMethod("GetBytes", new Type[] { ParamTypeDictionary[this.paramType] })
                .Invoke(null, new object[] { _UpdateValue });
                // Two-byte types give only two bytes from GetBytes; the rest of the buffer is
                // zero-filled so ToSingle has four bytes to read.
                if (bytes.Length < 4)
                {
                    byte[] bytes_copy = new byte[4];
                    for (int i = 0; i < 4; ++i)
                    {
                        if (i < bytes.Length)
                            bytes_copy[i] = bytes[i];
                        else bytes_copy[i] = 0;
                    }
                    return BitConverter.ToSingle(bytes_copy, 0);
                }
                else
                {
                    return BitConverter.ToSingle(bytes, 0);
                }
            }
        }

        #region 属性
        private string _Name;
        public string Name {
            get { return _Name; }
            set {
                    _Name = value;//格式: "PeldeNix_PID"
                    NotifyPropertyChanged("Name"); 
                } 
        }
        /// <summary>
        /// Returns the text before the first underscore, so "PeldeNix_PID" gives "PeldeNix". A name
        /// without an underscore falls into "Common".
        /// </summary>
        public string ParamGroup
        {
            get {
                // Throws while Name is null; a name with several underscores still yields only the
                // first part.
                var names = Name.Split('_');
                if (names.Length > 1)
                {
                    return names[0];
                }
                else return "Common";
            }
        }
        public int id { get; set; }
        public ParamType paramType { get; set; }
        private IComparable _Value;
        public IComparable Value {
            get { return _Value; }
            set
            {
                // The value must be boxed as the param's CLR type, since a primitive's CompareTo
                // throws ArgumentException for another type. The range check comes first, so an
                // out-of-range value shows the error icon even if it matches UpdateValue, and the
                // match itself is judged by ToString text.
                _Value = value;
                //判断合法性，确定Image的图标
                if (value.CompareTo(_ValueMax) > 0
                    || value.CompareTo(_ValueMin) < 0)
                {
                    SetErrorStatus();
                }
                else if (_Value.ToString() != _UpdateValue.ToString())
                {
                    SetEditingStatus();
                }
                else
                {
                    SetUpdatedStatus();
                }
                NotifyPropertyChanged("Image");
                NotifyPropertyChanged("Value");
            }
        }
        private IComparable _UpdateValue;
        public IComparable UpdateValue {
            get { return _UpdateValue; }
            set
            {
                IComparable temp_value;
                // A value of another type, such as the string "12" for a UInt8 param, goes through
                // the Convert overload chosen by the value's own type, giving byte 12.
                if (value.GetType() != ParamTypeDictionary[paramType])
                {
                    string typeName = ParamTypeDictionary[paramType].Name;
                    try
                    {
                        temp_value = (IComparable)typeof(Convert).GetMethod($"To{typeName}", 
                                        new Type[] { value.GetType()}).Invoke(null, new object[] { value });
                    }
                    catch { //出现报错时，赋值为上次数值
                        // Failures include int 300 overflowing Convert.ToByte, or a value type
                        // with no Convert overload, where GetMethod returns null and Invoke
                        // throws.
                        temp_value = _UpdateValue;
                    }        
                }
                else temp_value = value;
                // Clamps instead of rejecting: with range 10..20, a pending 25 is stored as 20.
                if (temp_value.CompareTo(_ValueMax) > 0)//赋值为取值范围内的数值
                    temp_value = _ValueMax;
                else if (temp_value.CompareTo(_ValueMin) < 0)
                    temp_value = _ValueMin;
                _UpdateValue = temp_value;

                // No error state is possible here, because the clamp already keeps UpdateValue in
                // range.
                if (_Value.ToString() != _UpdateValue.ToString())
                {
                    SetEditingStatus();
                }
                else
                {
                    SetUpdatedStatus();
                }
                NotifyPropertyChanged("UpdateValue");
            }
        }
        private IComparable _ValueMin;
        public IComparable ValueMin {
            get { return _ValueMin; }
            set
            {
                // The minimum must be at least the type's MinValue and strictly below the current
                // maximum. To move a range from 10..20 to 30..40, set ValueMax to 40 first, or
                // setting ValueMin to 30 throws. Changing the range does not re-check or re-clamp
                // Value or UpdateValue.
                if (value.CompareTo(((FieldInfo)ParamTypeDictionary[paramType].GetMember("MinValue")[0])
                    .GetValue(null)) < 0 || value.CompareTo(_ValueMax) >= 0)
                {
                    throw new Exception("ValueMin not correct!");
                }
                _ValueMin = value;
                NotifyPropertyChanged("ValueMin");
            }
        }
        private IComparable _ValueMax;
        public IComparable ValueMax {
            get { return _ValueMax; }
            set
            {
                // Mirrors the ValueMin check: at most the type's MaxValue and strictly above the
                // current minimum, which keeps Min below Max.
                if (value.CompareTo(((FieldInfo)ParamTypeDictionary[paramType].GetMember("MaxValue")[0])
                    .GetValue(null)) > 0 ||
                    value.CompareTo(_ValueMin) <= 0)
                {
                    throw new Exception("ValueMax not correct!");
                }
                _ValueMax = value;
                NotifyPropertyChanged("ValueMax");
            }
        }
        private string _Description;
        public string Description {
            get { return _Description; }
            set {
                _Description = value;
                NotifyPropertyChanged("Description");
            }
        }
        /// <summary>
        /// Only the three status methods assign the icon; bindings read it through this read-only
        /// property.
        /// </summary>
        private ImageSource _Image;
        public ImageSource Image { get { return this._Image; } }

        private bool updated;
        /// <summary>
        /// Set true by SetUpdatedStatus, which runs when a setter finds Value and UpdateValue with
        /// equal text, and at the end of the constructor.
        /// </summary>
        public bool Updated { get { return this.updated; } }
        #endregion

        #region 事件
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        /// <summary>
        /// Each status method sets the flag, loads an icon from a relative URI under
        /// ParamList_Pics, then raises Image.
        /// </summary>
        private void SetEditingStatus() {
            updated = false;
            this._Image = new BitmapImage(new Uri(@"ParamList_Pics\Editing.ico", UriKind.Relative));
            NotifyPropertyChanged("Image");
        }
        private void SetErrorStatus() {
            updated = false;
            this._Image = new BitmapImage(new Uri(@"ParamList_Pics\Error.ico", UriKind.Relative));
            NotifyPropertyChanged("Image");
        }
        private void SetUpdatedStatus()
        {
            updated = true;
            this._Image = new BitmapImage(new Uri(@"ParamList_Pics\Updated.ico", UriKind.Relative));
            NotifyPropertyChanged("Image");
        }
        #endregion

        #region 函数
        /// <summary>
        /// Order matters: paramType is set before the range is read from its CLR type, and
        /// _UpdateValue is seeded before the Value setter runs, because that setter calls
        /// _UpdateValue.ToString().
        /// </summary>
        public Param(string Name, int id, ParamType paramType, IComparable Value)
        {
            // Notifications raised during construction reach no handler, since none can be
            // attached yet.
            this.Name = Name;
            this.id = id;
            this.paramType = paramType;
            // The range starts as the type's full span, for example 0..255 for UInt8.
            _ValueMax = (IComparable)((FieldInfo)ParamTypeDictionary[paramType].GetMember("MaxValue")[0])
                .GetValue(null);
            _ValueMin = (IComparable)((FieldInfo)ParamTypeDictionary[paramType].GetMember("MinValue")[0])
                .GetValue(null);
            _Value = Value;
            _UpdateValue = _Value;
            this.Value = Value;
            // Leaves a new param in the updated state with its icon set.
            SetUpdatedStatus();
            this.NotifyPropertyChanged("Value");
        }
        #endregion
    }
}
