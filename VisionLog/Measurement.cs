/*
 * Represents an exam measurement as a closed set of four cases. Each case is a nested subclass
 * that holds one payload and a fixed integer tag from 0 to 3, which the base constructor sets.
 * Callers build values only through the static New factories, because the constructors are
 * internal. They test the case with the Is properties or Tag, then read Item from the matching
 * subclass. Equality, hashing and ordering all switch on the tag first and then hand off to the
 * payload's own structural methods, so two measurements match only when they are the same case
 * with matching payloads. Text and debugger output go through FSharp.Core's %A formatting, and the
 * nested debug-view classes expose just the payload in the debugger.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.FSharp.Core;

namespace VisionLog
{
    /// <summary>
    /// Capture of a discrete measurement within an exam
    /// </summary>
    [CompilationMapping(SourceConstructFlags.SumType)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [RequireQualifiedAccess]
    public abstract class Measurement : IEquatable<Measurement>, IStructuralEquatable, IComparable<Measurement>
    ,IComparable, IStructuralComparable
    {
        /// <summary>
        /// Case discriminator, fixed at construction: 0 is AcuityTest, 1 is Autorefraction, 2 is
        /// FocusReach and 3 is AxialLength. Every comparison, equality and hash switches on it, and
        /// the casts in those switches rely on each subclass passing its own number.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;
        /// <summary>
        /// Internal, so only the nested case classes derive from it and choose the tag, and outside
        /// code cannot make a Measurement with another tag.
        /// </summary>
        [DebuggerNonUserCode]
        internal Measurement(int _tag) { this._tag = _tag; }

        /// <summary>Visual Accuity Testing</summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static Measurement NewAcuityTest(VisionLog.AcuityTest item) { return new Measurement.AcuityTest(item); }
        /// <summary>Visual Accuity Testing</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DebuggerNonUserCode]
        public bool IsAcuityTest { [DebuggerNonUserCode] get { return (_tag == 0); } }
        /// <summary>
        /// Wraps an autorefraction payload as case 1, so the result reports IsAutorefraction and
        /// Tag 1.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static Measurement NewAutorefraction(VisionLog.Autorefraction item) { return new Measurement.Autorefraction(item); }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DebuggerNonUserCode]
        public bool IsAutorefraction { [DebuggerNonUserCode] get { return (_tag == 1); } }
        /// <summary>
        /// Wraps a FocusReachTest payload as case 2.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static Measurement NewFocusReach(VisionLog.FocusReachTest item) { return new Measurement.FocusReach(item); }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DebuggerNonUserCode]
        public bool IsFocusReach { [DebuggerNonUserCode] get { return (_tag == 2); } }
        /// <summary>
        /// Wraps an AxialLengthSet as case 3, the highest tag, so this case sorts after every other
        /// case.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
        public static Measurement NewAxialLength(AxialLengthSet item) { return new Measurement.AxialLength(item); }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DebuggerNonUserCode]
        public bool IsAxialLength { [DebuggerNonUserCode] get { return (_tag == 3); } }
          
        /// <summary>
        /// The case tags as constants, for switching on Tag.
        /// </summary>
        public static class Tags
        {
            public const int AcuityTest = 0;
            public const int Autorefraction = 1;
            public const int FocusReach = 2;
            public const int AxialLength = 3;
        }

        /// <summary>
        /// Exposes the raw tag for switching. The numbers are the same ones the comparison and hash
        /// code use, so renumbering the cases would change both the sort order and the hash values.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DebuggerNonUserCode]
        public int Tag { [DebuggerNonUserCode] get { return _tag; } }
   
        /// <summary>
        /// Backs the DebuggerDisplay attributes on this class and on each case, and gives the
        /// one-line summary the debugger shows.
        /// </summary>
        [SpecialName]
        [DebuggerNonUserCode]
        internal object __DebugDisplay()
        {
            // Formats this value with FSharp.Core's %A structured printer, using the flags and
            // precision in the format string. What appears depends on how the payload types print.
            return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<Measurement, string>, Unit, string, string, string>("%+0.8A")).Invoke(this); 
        }

    /// <summary>
    /// Used for text output: the %+A format lets FSharp.Core lay out the case name followed by its
    /// payload.
    /// </summary>
    public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<Measurement, string>, Unit, string, string, Measurement>("%+A")).Invoke(this); 

        }

        /// <summary>
        /// Orders first by case tag, then by payload, and a null argument sorts below this, giving
        /// 1. For example, an Autorefraction (tag 1) compared with an AxialLength (tag 3) returns 1
        /// - 3 = -2, so callers should look only at the sign.
        /// </summary>
        public int CompareTo(Measurement obj)
    {
         if (this == null)
            return (obj != null) ? (-1) : 0;
          else if (obj != null)
          {
            int num1 = this._tag;
            int num2 = obj._tag;
            if (num1 == num2)
            {       
                // The tags are equal here, so both objects are the same case and the casts in each
                // branch match.
                switch (this.Tag) {
                case Tags.AcuityTest:
                    var alphaAcuityTest = (AcuityTest)this;
                    var bravoAcuityTest = (Measurement.AcuityTest)obj;
                    // Payloads are compared structurally with FSharp.Core's generic comparer,
                    // whereas the IComparer overload uses the comparer the caller supplies.
                    return (alphaAcuityTest.item.CompareTo(bravoAcuityTest.item, LanguagePrimitives.GenericComparer));
                case Tags.Autorefraction:
                    var alphaAutorefraction = (Measurement.Autorefraction)this;
                    var bravoAutorefraction = (Measurement.Autorefraction)obj;
                    return (alphaAutorefraction.item.CompareTo(bravoAutorefraction.item, LanguagePrimitives.GenericComparer));
                case Tags.FocusReach:                    
                            var alphaFocusReach = (Measurement.FocusReach)this;
                            var bravoFocusReach = (Measurement.FocusReach)obj;
                            return (alphaFocusReach.item.CompareTo(bravoFocusReach.item, LanguagePrimitives.GenericComparer));
                case Tags.AxialLength:                   
                            var alphaAxialLength = (Measurement.AxialLength)this;
                            var bravoAxialLength = (Measurement.AxialLength)obj;
                            return (alphaAxialLength.item.CompareTo(bravoAxialLength.item, LanguagePrimitives.GenericComparer));
                    }

                // Reached only if the tag falls outside 0 to 3.
                return 0;
            }
            else
                return num1 - num2;
            }
            else
                return 1;
    }
             
    /// <summary>
    /// Non-generic IComparable entry. The cast throws InvalidCastException for an object that is
    /// not a Measurement, and a null object sorts below this.
    /// </summary>
    public int CompareTo(object obj)
        {
            return CompareTo((Measurement)obj);
        }

    /// <summary>
    /// IStructuralComparable form. It uses the same tag-then-payload order as
    /// CompareTo(Measurement), but each payload comparison receives comp, so a custom comparer
    /// reaches the nested values.
    /// </summary>
    public int CompareTo(object obj, IComparer comp)
    {
        // The cast runs before any null check, so an argument that is not a Measurement throws
        // here instead of comparing as unequal.
        Measurement other = (Measurement)obj;
        
        if (this == null)
          return (other != null) ? (-1) : 0;
        else if (other != null)
        {
          int num1 = this._tag;
          int num2 = other._tag;
          if (num1 == num2)
          {
            switch (this.Tag)
            {
              case Tags.AcuityTest:
                Measurement.AcuityTest alphaAcuityTest = (Measurement.AcuityTest) this;
                Measurement.AcuityTest bravoAcuityTest = (Measurement.AcuityTest) other;
                return alphaAcuityTest.item.CompareTo(bravoAcuityTest.item, comp);
              case Tags.Autorefraction:
                Measurement.Autorefraction alphaAutorefraction = (Measurement.Autorefraction) this;
                Measurement.Autorefraction bravoAutorefraction = (Measurement.Autorefraction) other;
                return alphaAutorefraction.item.CompareTo(bravoAutorefraction.item, comp);
              case Tags.FocusReach:
                Measurement.FocusReach alphaFocusReach = (Measurement.FocusReach) this;
                Measurement.FocusReach bravoFocusReach = (Measurement.FocusReach) other;
                return alphaFocusReach.item.CompareTo(bravoFocusReach.item, comp);
              case Tags.AxialLength:
                Measurement.AxialLength alphaAxialLength = (Measurement.AxialLength) this;
                Measurement.AxialLength bravoAxialLength = (Measurement.AxialLength) other;
                return alphaAxialLength.item.CompareTo(bravoAxialLength.item, comp);
            }
            // Reached only if the tag falls outside 0 to 3.
            return 0;
          }
          else
            return num1 - num2;
        }
        else
          return 1;
    }
    /// <summary>
    /// Mixes the tag into the payload hash, so equal payload hashes in different cases usually give
    /// different results. For tag 1, (1&lt;&lt;6)+(1&gt;&gt;2) = 64+0 = 64, so the result is
    /// -1640531527 + payload hash + 64. Tag 0 adds 0, tag 2 adds 128 and tag 3 adds 192.
    /// </summary>
    public int GetHashCode(IEqualityComparer comp)
    {
        if (this == null)
            return 0;
        else
        {
            // Stays 0 if the tag is outside 0 to 3, so such a value hashes to 0.
            int tmp = 0;
            switch (Tag)
            {
                case Tags.AcuityTest:
                    Measurement.AcuityTest alphaAcuityTest = (Measurement.AcuityTest)this;
                    tmp = 0;
                    // With tag 0 both shift terms are 0, so the result is just the constant plus
                    // the payload hash.
                    tmp = RecordHash.GoldenRatio + (alphaAcuityTest.item.GetHashCode(comp) + ((tmp << 6) + (tmp >> 2)));
                    break;

                case Tags.Autorefraction:
                    Measurement.Autorefraction alphaAutorefraction = (Measurement.Autorefraction)this;
                    tmp = 1;
                    tmp = RecordHash.GoldenRatio + (alphaAutorefraction.item.GetHashCode(comp) + ((tmp << 6) + (tmp >> 2)));
                    break;
                case Tags.FocusReach:
                    Measurement.FocusReach alphaFocusReach = (Measurement.FocusReach)this;
                    tmp = 2;
                    tmp = RecordHash.GoldenRatio + (alphaFocusReach.item.GetHashCode(comp) + ((tmp << 6) + (tmp >> 2)));
                    break;
                case Tags.AxialLength:
                    Measurement.AxialLength alphaAxialLength = (Measurement.AxialLength)this;
                    tmp = 3;
                    tmp = RecordHash.GoldenRatio + (alphaAxialLength.item.GetHashCode(comp) + ((tmp << 6) + (tmp >> 2)));
                    break;

            }
            return tmp;
        }

    }

    /// <summary>
    /// Sealed so that every case hashes the same way. It delegates to the comparer overload with
    /// FSharp.Core's generic equality comparer, so payloads hash structurally.
    /// </summary>
    public sealed override int GetHashCode()
    {
        return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    }


    /// <summary>
    /// IStructuralEquatable form. It returns true only when obj is a Measurement of the same case
    /// whose payload equals this payload under comp; any other object, including null, gives false.
    /// </summary>
    public bool Equals(object obj, IEqualityComparer comp)
    {
        if(this == null)
        {
            return ((obj == null) ? true : false);
        }
        // The as-cast turns anything that is not a Measurement into null, so a mismatched type
        // falls through to false instead of throwing as the CompareTo overloads do.
        var objAsMeasurement = obj as Measurement;

        if (objAsMeasurement != null)
        {
            int a = _tag;
            int b = objAsMeasurement._tag;
            // Different tags mean different cases, which are never equal, whatever the payloads
            // hold.
            if(a == b)
            {
                switch (Tag)
                {
                    case Tags.AcuityTest:
                        Measurement.AcuityTest alphaAcuityTestObj = (Measurement.AcuityTest)this;
                        Measurement.AcuityTest bravoAcuityTestObj = (Measurement.AcuityTest)objAsMeasurement;
                        // The payload comparison receives comp, so nested values are compared with
                        // the caller's comparer.
                        return alphaAcuityTestObj.item.Equals(bravoAcuityTestObj.item, comp);


                    case Tags.Autorefraction:
                        Measurement.Autorefraction alphaAutorefractionObj = (Measurement.Autorefraction)this;
                        Measurement.Autorefraction bravoAutorefractionObj = (Measurement.Autorefraction)objAsMeasurement;
                        return alphaAutorefractionObj.item.Equals(bravoAutorefractionObj.item, comp);

                    case Tags.FocusReach:
                        Measurement.FocusReach alphaFocusReachObj = (Measurement.FocusReach)this;
                        Measurement.FocusReach bravoFocusReachObj = (Measurement.FocusReach)objAsMeasurement;
                        return alphaFocusReachObj.item.Equals(bravoFocusReachObj.item, comp);
                    case Tags.AxialLength:
                        Measurement.AxialLength alphaAxialLengthObj = (Measurement.AxialLength)this;
                        Measurement.AxialLength bravoAxialLengthObj = (Measurement.AxialLength)objAsMeasurement;
                        return alphaAxialLengthObj.item.Equals(bravoAxialLengthObj.item, comp);
                }
                // Reached only if the tag falls outside 0 to 3.
                return false;
            }
            return false;
        }
        return false;
    }

        /// <summary>
        /// Typed equality: true for the same case with equal payloads, checked through the
        /// payload's own Equals rather than a supplied comparer. A null argument gives false.
        /// </summary>
        public bool Equals(Measurement obj)
        {
            if (this == null)
                return ((obj != null) ? false : true);
            else if (obj != null)
            {
                // Cases are checked first, so the casts below always pair values of the same
                // subclass.
                if (this._tag == obj._tag)
                {
                    switch (this.Tag)
                    {
                        case Tags.AcuityTest:
                            Measurement.AcuityTest alphaAcuityTest = (Measurement.AcuityTest)this;
                            Measurement.AcuityTest bravoAcuityTest = (Measurement.AcuityTest)obj;

                            return (alphaAcuityTest.item.Equals(bravoAcuityTest.item));

                        case Tags.Autorefraction:
                            Measurement.Autorefraction alphaAutorefraction = (Measurement.Autorefraction)this;
                            Measurement.Autorefraction bravoAutorefraction = (Measurement.Autorefraction)obj;

                            return (alphaAutorefraction.item.Equals(bravoAutorefraction.item));

                        case Tags.FocusReach:
                            Measurement.FocusReach alphaFocusReach = (Measurement.FocusReach)this;
                            Measurement.FocusReach bravoFocusReach = (Measurement.FocusReach)obj;

                            return (alphaFocusReach.item.Equals(bravoFocusReach.item));
                        case Tags.AxialLength:
                            Measurement.AxialLength alphaAxialLength = (Measurement.AxialLength)this;
                            Measurement.AxialLength bravoAxialLength = (Measurement.AxialLength)obj;

                            return (alphaAxialLength.item.Equals(bravoAxialLength.item));

                    }
                    // Reached only if the tag falls outside 0 to 3.
                    return false;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false; 
            }
        }

        /// <summary>
        /// Sealed so all cases share this rule. Anything that is not a Measurement, including null,
        /// is unequal, and every other argument goes to the typed overload.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            var objAsUnion = obj as Measurement;
            if (objAsUnion != null) return Equals(objAsUnion);
            return false;
        }

        /// <summary>Visual Accuity Testing</summary>
        [Serializable]
        [SpecialName]
        [DebuggerTypeProxy(typeof(AcuityTestDebugView))]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class AcuityTest : Measurement
        {   
            /// <summary>Visual Accuity Testing</summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly VisionLog.AcuityTest item;
            /// <summary>
            /// Passes tag 0 to the base, and the case-0 casts in comparison, equality and hashing
            /// rely on this pairing.
            /// </summary>
            [DebuggerNonUserCode]
            internal AcuityTest(VisionLog.AcuityTest item) : base(0) { this.item = item; }
            /// <summary>
            /// Read-only access to the payload. The backing field is readonly, so the wrapped
            /// reference stays fixed after construction.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            [DebuggerNonUserCode]
            public VisionLog.AcuityTest Item { [DebuggerNonUserCode] get { return this.item; } }
        }

        /// <summary>Standard Cycloplegic Exam</summary>
        [Serializable]
        [SpecialName]
        [DebuggerTypeProxy(typeof(AutorefractionDebugView))]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class Autorefraction : Measurement
        {
      /// <summary>Standard Cycloplegic Exam</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly VisionLog.Autorefraction item;
        /// <summary>
        /// Passes tag 1, which matches the case-1 branches of every switch in the base class.
        /// </summary>
        [DebuggerNonUserCode]
        internal Autorefraction(VisionLog.Autorefraction item) : base(1) { this.item = item; }
            [DebuggerNonUserCode]
            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            public VisionLog.Autorefraction Item { [DebuggerNonUserCode] get { return this.item; } }
        }
        /// <summary>
        /// FocusReach case, with tag 2, wrapping a FocusReachTest payload.
        /// </summary>
        [Serializable]
        [SpecialName]
        [DebuggerTypeProxy(typeof(FocusReachDebugView))]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class FocusReach : Measurement
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly FocusReachTest item;
            /// <summary>
            /// Tag 2 ties this class to the case-2 branches of the comparison, equality and hash
            /// switches.
            /// </summary>
            [DebuggerNonUserCode]
            internal FocusReach(FocusReachTest item) : base(2) { this.item = item; }
        [CompilationMapping(SourceConstructFlags.Field, 2, 0)] 
        [DebuggerNonUserCode]
        public FocusReachTest Item { [DebuggerNonUserCode] get { return this.item; } }
        }
        /// <summary>
        /// AxialLength case, with tag 3, wrapping an AxialLengthSet. As the highest tag, it sorts
        /// after every other case.
        /// </summary>
        [Serializable]
        [SpecialName]
        [DebuggerTypeProxy(typeof(AxialLengthDebugView))]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class AxialLength : Measurement
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly AxialLengthSet item;
            /// <summary>
            /// Passes tag 3, which matches the case-3 branches of every switch in the base class.
            /// </summary>
            [DebuggerNonUserCode]
            internal AxialLength(AxialLengthSet item) : base(3) { this.item = item; }
      [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
      [DebuggerNonUserCode]
      public AxialLengthSet Item { [DebuggerNonUserCode] get { return this.item; } }
        }
        /// <summary>
        /// Debugger proxy named in AcuityTest's DebuggerTypeProxy attribute. The debugger shows
        /// this object in place of the case, so only Item appears and the tag stays out of view.
        /// </summary>
        [SpecialName]
  internal class AcuityTestDebugView
  {
    /// <summary>
    /// Hidden so that the expanded view lists Item alone instead of also showing the wrapped case
    /// object.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal Measurement.AcuityTest _obj;
    [DebuggerNonUserCode]
    public AcuityTestDebugView(Measurement.AcuityTest obj) => this._obj = obj;
    [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
    [DebuggerNonUserCode]
        public VisionLog.AcuityTest Item => this._obj.item;
  }
    /// <summary>
    /// Proxy for the Autorefraction case, built the same way as the acuity view, so the debugger
    /// shows only the payload.
    /// </summary>
    [SpecialName]
  internal class AutorefractionDebugView
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal Measurement.Autorefraction _obj;
    [DebuggerNonUserCode]
    public AutorefractionDebugView(Measurement.Autorefraction obj) => this._obj = obj;
    [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
    [DebuggerNonUserCode]
    public VisionLog.Autorefraction Item => this._obj.item;
  }
    /// <summary>
    /// Proxy for the FocusReach case, which exposes its FocusReachTest payload as Item.
    /// </summary>
    [SpecialName]
  internal class FocusReachDebugView
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal Measurement.FocusReach _obj;
    [DebuggerNonUserCode]
    public FocusReachDebugView(Measurement.FocusReach obj) => this._obj = obj;
    [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
    [DebuggerNonUserCode]
    public FocusReachTest Item => this._obj.item;
  }
    /// <summary>
    /// Proxy for the AxialLength case, which exposes its AxialLengthSet payload as Item.
    /// </summary>
    [SpecialName]
  internal class AxialLengthDebugView
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal Measurement.AxialLength _obj;
    [DebuggerNonUserCode]
    public AxialLengthDebugView(Measurement.AxialLength obj) => this._obj = obj;
    [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
    [DebuggerNonUserCode]
    public AxialLengthSet Item => this._obj.item;
  }
}
}
