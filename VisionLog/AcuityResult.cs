/*
 * Models an acuity result as a closed set of five cases, each a nested subclass of the abstract
 * AcuityResult that stores one readonly value and passes a fixed integer tag (0 to 4) to the base
 * constructor. Callers build values through the static New factories, since the case constructors
 * are internal, and test the case with the Is properties or Tag. Equality, hashing and ordering
 * all branch on that shared tag first and only then compare the single stored value. Results from
 * different notations are never equal and order by tag alone. Text for display and for the
 * debugger comes from FSharp.Core %A formatting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace VisionLog
{
  /// <summary>
  /// The FSharp.Core attributes let F# code treat this class as a union whose cases must be written
  /// with the AcuityResult prefix, and DebuggerDisplay routes the debugger's one-line view through
  /// __DebugDisplay.
  /// </summary>
  [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.SumType)]
  [global::Microsoft.FSharp.Core.RequireQualifiedAccess]
  [global::System.Serializable]
  [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto, CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
  [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
  public abstract class AcuityResult : global::System.IEquatable<global::VisionLog.AcuityResult>, global::System.Collections.IStructuralEquatable, global::System.IComparable<global::VisionLog.AcuityResult>, global::System.IComparable, global::System.Collections.IStructuralComparable
  {
    /// <summary>
    /// Case tag fixed at construction: 0 NoResult, 1 Decimal, 2 LogMAR, 3 MetricSnellen6, 4
    /// ImperialSnellen20. Every comparison, equality and hash branch reads it, and the order of
    /// these numbers is the cross-case sort order.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    internal readonly int _tag;
    /// <summary>
    /// Internal, so code outside this assembly cannot derive a new case or pick its own tag.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    internal AcuityResult(int _tag)
    {
      this._tag = _tag;
    }
    
    /// <summary>
    /// Factory for case 0: the result carries a reason of type AcuityResultType instead of a
    /// measurement. The 0 in the attribute matches the tag NoResult passes to the base constructor.
    /// </summary>
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 0)]
    public static global::VisionLog.AcuityResult NewNoResult(global::VisionLog.AcuityResultType item)
    {
      // Each call allocates a new instance, so two equal results are usually different references;
      // compare them with Equals, which checks tag and value.
      return new global::VisionLog.AcuityResult.NoResult(item);
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsNoResult
    {
      [global::System.Diagnostics.DebuggerNonUserCode]
      get
      {
        // Testing Tag stands in for a type test because NoResult is the case class that passes tag
        // 0.
        return this.Tag == 0;
      }
    }
    /// <summary>
    /// Factory for case 1; the decimal is stored as given with no range or sign check, so zero or
    /// negative values are accepted.
    /// </summary>
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 1)]
    public static global::VisionLog.AcuityResult NewDecimal(decimal item)
    {
      return new global::VisionLog.AcuityResult.Decimal(item);
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsDecimal
    {
      [global::System.Diagnostics.DebuggerNonUserCode]
      get
      {
        return this.Tag == 1;
      }
    }
    /// <summary>
    /// Factory for case 2; nothing converts between notations, so LogMAR 0.0 and Decimal 1.0 stay
    /// distinct, unequal values.
    /// </summary>
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 2)]
    public static global::VisionLog.AcuityResult NewLogMAR(decimal item)
    {
      return new global::VisionLog.AcuityResult.LogMAR(item);
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsLogMAR
    {
      [global::System.Diagnostics.DebuggerNonUserCode]
      get
      {
        return this.Tag == 2;
      }
    }
    /// <summary>
    /// Factory for case 3; a single decimal is stored unchanged and nothing checks its range.
    /// </summary>
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 3)]
    public static global::VisionLog.AcuityResult NewMetricSnellen6(decimal item)
    {
      return new global::VisionLog.AcuityResult.MetricSnellen6(item);
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsMetricSnellen6
    {
      [global::System.Diagnostics.DebuggerNonUserCode]
      get
      {
        return this.Tag == 3;
      }
    }
    /// <summary>
    /// Factory for case 4; its tag is the highest, so these results sort after every other case.
    /// </summary>
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 4)]
    public static global::VisionLog.AcuityResult NewImperialSnellen20(decimal item)
    {
      return new global::VisionLog.AcuityResult.ImperialSnellen20(item);
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsImperialSnellen20
    {
      [global::System.Diagnostics.DebuggerNonUserCode]
      get
      {
        return this.Tag == 4;
      }
    }
    /// <summary>The precomputed tag for this case.</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Tag
    {
      [global::System.Diagnostics.DebuggerNonUserCode]
      get
      {
        // Returns the readonly _tag, so a result's case can never change after construction.
        return this._tag;
      }
    }
    /// <summary>
    /// Called by the debugger through the DebuggerDisplay attributes on this class and its case
    /// classes; it formats the value with an FSharp.Core printf %A pattern carrying extra flags.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Runtime.CompilerServices.SpecialName]
    internal object __DebugDisplay()
    {
      // Builds a format object, turns it into a function from AcuityResult to string, and invokes
      // that function on this instance.
      return global::Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<global::Microsoft.FSharp.Core.FSharpFunc<global::VisionLog.AcuityResult, string>>(new global::Microsoft.FSharp.Core.PrintfFormat<global::Microsoft.FSharp.Core.FSharpFunc<global::VisionLog.AcuityResult, string>, global::Microsoft.FSharp.Core.Unit, string, string, string>("%+0.8A")).Invoke(this);
    }
    /// <summary>
    /// Uses FSharp.Core %A structured printing, so the text shows the case and its value instead of
    /// the type name that object.ToString would give.
    /// </summary>
    public override string ToString()
    {
      return global::Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<global::Microsoft.FSharp.Core.FSharpFunc<global::VisionLog.AcuityResult, string>>(new global::Microsoft.FSharp.Core.PrintfFormat<global::Microsoft.FSharp.Core.FSharpFunc<global::VisionLog.AcuityResult, string>, global::Microsoft.FSharp.Core.Unit, string, string, global::VisionLog.AcuityResult>("%+A")).Invoke(this);
    }
    
    /// <summary>
    /// Orders first by case tag, then by value within the same case; a null argument sorts below
    /// any instance (returns 1). Example: Decimal 0.5 against LogMAR 0.3 gives 1 - 2 = -1, so the
    /// Decimal sorts first whatever the numbers are.
    /// </summary>
    public int CompareTo(global::VisionLog.AcuityResult obj)
    {
      if (obj == null)
        return 1;
      else
      {
        // Tags stay within 0 to 4, so tag1 - tag2 lies in -4..4 and cannot overflow.
        int tag1 = this._tag;
        int tag2 = obj._tag;
        // Equal tags mean both objects are the same case class, so the as-casts in each branch
        // below do not yield null.
        if ((tag1 == tag2))
          switch (this.Tag)
          {
            // The default label shares the NoResult branch, so any tag without its own label is
            // handled as NoResult.
            case 0:
            default:
              {
                var thisCase = this as global::VisionLog.AcuityResult.NoResult;
                var otherCase = obj as global::VisionLog.AcuityResult.NoResult;
                // Reasons are compared through AcuityResultType's comparer-taking CompareTo with
                // FSharp.Core's generic comparer, so their order is whatever that type defines.
                return thisCase.item.CompareTo(otherCase.item, global::Microsoft.FSharp.Core.LanguagePrimitives.GenericComparer);
              }
            case 1:
              {
                var thisCase = this as global::VisionLog.AcuityResult.Decimal;
                var otherCase = obj as global::VisionLog.AcuityResult.Decimal;
                // decimal.Compare compares numeric value, so 1.0 and 1.00 tie with 0 even though
                // their scales differ.
                return decimal.Compare(thisCase.item, otherCase.item);
              }
            case 2:
              {
                var thisCase = this as global::VisionLog.AcuityResult.LogMAR;
                var otherCase = obj as global::VisionLog.AcuityResult.LogMAR;
                return decimal.Compare(thisCase.item, otherCase.item);
              }
            case 3:
              {
                var thisCase = this as global::VisionLog.AcuityResult.MetricSnellen6;
                var otherCase = obj as global::VisionLog.AcuityResult.MetricSnellen6;
                return decimal.Compare(thisCase.item, otherCase.item);
              }
            case 4:
              {
                var thisCase = this as global::VisionLog.AcuityResult.ImperialSnellen20;
                var otherCase = obj as global::VisionLog.AcuityResult.ImperialSnellen20;
                return decimal.Compare(thisCase.item, otherCase.item);
              }
          }
        else
          return tag1 - tag2;
      }
    }
    
    /// <summary>
    /// Non-generic IComparable entry: the cast throws InvalidCastException for any other type,
    /// while a null obj casts to null and returns 1 from the typed overload.
    /// </summary>
    public int CompareTo(object obj)
    {
        var objTyped = (global::VisionLog.AcuityResult)obj;
        return this.CompareTo(objTyped);
    }
    
    /// <summary>
    /// IStructuralComparable version with the same tag-then-value ordering; the supplied comparer
    /// reaches only the NoResult reason, and decimals use Comparer&lt;decimal&gt;.Default and
    /// ignore comp.
    /// </summary>
    public int CompareTo(object obj, global::System.Collections.IComparer comp)
    {
      // A hard cast, so a non-AcuityResult argument throws here, whereas the Equals overloads
      // return false for the same input.
      var obj2 = (global::VisionLog.AcuityResult)obj;
      if (obj2 == null)
        return 1;
      else
      {
        int tag1 = this._tag;
        int tag2 = obj2._tag;
        if ((tag1 == tag2))
          switch (this.Tag)
          {
            case 0:
            default:
              {
                var thisCase = this as global::VisionLog.AcuityResult.NoResult;
                var otherCase = obj2 as global::VisionLog.AcuityResult.NoResult;
                // The caller's comparer flows into the reason comparison, so a custom comparer can
                // change how NoResult cases order but not how measurements order.
                return thisCase.item.CompareTo(otherCase.item, comp);
              }
            case 1:
              {
                var thisCase = this as global::VisionLog.AcuityResult.Decimal;
                var otherCase = obj2 as global::VisionLog.AcuityResult.Decimal;
                // Comparer<decimal>.Default gives the same sign as decimal.Compare in the typed
                // overload, keeping both CompareTo paths in agreement.
                return global::System.Collections.Generic.Comparer<decimal>.Default.Compare(thisCase.item, otherCase.item);
              }
            case 2:
              {
                var thisCase = this as global::VisionLog.AcuityResult.LogMAR;
                var otherCase = obj2 as global::VisionLog.AcuityResult.LogMAR;
                return global::System.Collections.Generic.Comparer<decimal>.Default.Compare(thisCase.item, otherCase.item);
              }
            case 3:
              {
                var thisCase = this as global::VisionLog.AcuityResult.MetricSnellen6;
                var otherCase = obj2 as global::VisionLog.AcuityResult.MetricSnellen6;
                return global::System.Collections.Generic.Comparer<decimal>.Default.Compare(thisCase.item, otherCase.item);
              }
            case 4:
              {
                var thisCase = this as global::VisionLog.AcuityResult.ImperialSnellen20;
                var otherCase = obj2 as global::VisionLog.AcuityResult.ImperialSnellen20;
                return global::System.Collections.Generic.Comparer<decimal>.Default.Compare(thisCase.item, otherCase.item);
              }
          }
        else
          return tag1 - tag2;
      }
    }
    
    /// <summary>
    /// Mixes the stored value's hash with the tag: result = -1640531527 + valueHash + ((tag
    /// &lt;&lt; 6) + (tag &gt;&gt; 2)). The tag term gives the same decimal a different hash under
    /// each notation. Sums wrap silently in the default unchecked context.
    /// </summary>
    public int GetHashCode(global::System.Collections.IEqualityComparer comp)
    {
      switch (this.Tag)
      {
        case 0:
          {
            var thisCase = (global::VisionLog.AcuityResult.NoResult)this;
            var num = 0;
            // With num at 0 the tag term is (0 << 6) + (0 >> 2) = 0, so the hash is -1640531527
            // plus the reason's hash under comp.
            num = (RecordHash.GoldenRatio + (thisCase.item.GetHashCode(comp) + ((num << 6) + (num >> 2))));
            return num;
          }
        case 1:
          {
            var thisCase = this as global::VisionLog.AcuityResult.Decimal;
            var num = 1;
            // Tag 1 gives (1 << 6) + (1 >> 2) = 64 + 0 = 64, so Decimal x hashes to -1640531527 +
            // hash(x) + 64.
            return (RecordHash.GoldenRatio + (global::Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<decimal>(comp, thisCase.item) + ((num << 6) + (num >> 2))));
          }
        case 2:
          {
            var thisCase = this as global::VisionLog.AcuityResult.LogMAR;
            var num = 2;
            // Tag 2 gives 128 + 0 = 128.
            return (RecordHash.GoldenRatio + (global::Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<decimal>(comp, thisCase.item) + ((num << 6) + (num >> 2))));
          }
        case 3:
          {
            var thisCase = this as global::VisionLog.AcuityResult.MetricSnellen6;
            var num = 3;
            // Tag 3 gives 192 + 0 = 192.
            return (RecordHash.GoldenRatio + (global::Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<decimal>(comp, thisCase.item) + ((num << 6) + (num >> 2))));
          }
        case 4:
          {
            var thisCase = this as global::VisionLog.AcuityResult.ImperialSnellen20;
            var num = 4;
            // Tag 4 gives 256 + 1 = 257, the first case where the right shift adds anything.
            return (RecordHash.GoldenRatio + (global::Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<decimal>(comp, thisCase.item) + ((num << 6) + (num >> 2))));
          }
      }
      // Reached only for a tag outside 0..4, since every case above returns.
      return 0;
    }
    
    /// <summary>
    /// Sealed so no case class can replace it; it passes FSharp.Core's GenericEqualityComparer, so
    /// the hash is built from the same tag and stored value that Equals compares.
    /// </summary>
    public sealed override int GetHashCode()
    {
      return this.GetHashCode(global::Microsoft.FSharp.Core.LanguagePrimitives.GenericEqualityComparer);
    }
    
    /// <summary>
    /// IStructuralEquatable form: null or a non-AcuityResult gives false, different tags give false
    /// without reading values, and comp is used only for the NoResult reason.
    /// </summary>
    public bool Equals(object obj, global::System.Collections.IEqualityComparer comp)
    {
      // An as-cast, so a mismatched type yields false here instead of throwing as
      // CompareTo(object) does.
      var obj2 = obj as global::VisionLog.AcuityResult;
      if (obj2 == null)
        return false;
      else
      {
        int tag1 = this._tag;
        int tag2 = obj2._tag;
        if ((tag1 == tag2))
          switch (this.Tag)
          {
            case 0:
            default:
              {
                var thisCase = this as global::VisionLog.AcuityResult.NoResult;
                var otherCase = obj2 as global::VisionLog.AcuityResult.NoResult;
                return thisCase.item.Equals(otherCase.item, comp);
              }
            case 1:
              {
                var thisCase = this as global::VisionLog.AcuityResult.Decimal;
                var otherCase = obj2 as global::VisionLog.AcuityResult.Decimal;
                // Decimal == compares numeric value, so 0.50 equals 0.5, matching decimal.Compare
                // returning 0 for the same pair.
                return thisCase.item == otherCase.item;
              }
            case 2:
              {
                var thisCase = this as global::VisionLog.AcuityResult.LogMAR;
                var otherCase = obj2 as global::VisionLog.AcuityResult.LogMAR;
                return thisCase.item == otherCase.item;
              }
            case 3:
              {
                var thisCase = this as global::VisionLog.AcuityResult.MetricSnellen6;
                var otherCase = obj2 as global::VisionLog.AcuityResult.MetricSnellen6;
                return thisCase.item == otherCase.item;
              }
            case 4:
              {
                var thisCase = this as global::VisionLog.AcuityResult.ImperialSnellen20;
                var otherCase = obj2 as global::VisionLog.AcuityResult.ImperialSnellen20;
                return thisCase.item == otherCase.item;
              }
          }
        else
          return false;
      }
    }
    
    /// <summary>
    /// Typed equality behind IEquatable and Equals(object); same shape as the comparer version, but
    /// the reason is compared with its own parameterless Equals.
    /// </summary>
    public bool Equals(global::VisionLog.AcuityResult obj)
    {
      if (obj == null)
        return false;
      else
      {
        int tag1 = this._tag;
        int tag2 = obj._tag;
        if ((tag1 == tag2))
          switch (this.Tag)
          {
            case 0:
            default:
              {
                var thisCase = this as global::VisionLog.AcuityResult.NoResult;
                var otherCase = obj as global::VisionLog.AcuityResult.NoResult;
                // No comparer is passed, so AcuityResultType decides reason equality by its own
                // Equals.
                return thisCase.item.Equals(otherCase.item);
              }
            case 1:
              {
                var thisCase = this as global::VisionLog.AcuityResult.Decimal;
                var otherCase = obj as global::VisionLog.AcuityResult.Decimal;
                return thisCase.item == otherCase.item;
              }
            case 2:
              {
                var thisCase = this as global::VisionLog.AcuityResult.LogMAR;
                var otherCase = obj as global::VisionLog.AcuityResult.LogMAR;
                return thisCase.item == otherCase.item;
              }
            case 3:
              {
                var thisCase = this as global::VisionLog.AcuityResult.MetricSnellen6;
                var otherCase = obj as global::VisionLog.AcuityResult.MetricSnellen6;
                return thisCase.item == otherCase.item;
              }
            case 4:
              {
                var thisCase = this as global::VisionLog.AcuityResult.ImperialSnellen20;
                var otherCase = obj as global::VisionLog.AcuityResult.ImperialSnellen20;
                return thisCase.item == otherCase.item;
              }
          }
        else
          return false;
      }
    }
    
    /// <summary>
    /// Sealed: null or a foreign type returns false; otherwise it defers to the typed Equals so
    /// both paths agree.
    /// </summary>
    public sealed override bool Equals(object obj)
    {
      var obj2 = obj as global::VisionLog.AcuityResult;
      if (obj2 != null)
        return this.Equals(obj2);
      else
        return false;
    }
    /// <summary>
    /// Case 0 class holding why no measurement was taken; public so callers can type-test or cast
    /// to read Item, but built only through NewNoResult.
    /// </summary>
    [global::System.Serializable]
    [global::System.Runtime.CompilerServices.SpecialName]
    [global::System.Diagnostics.DebuggerTypeProxy(typeof(global::VisionLog.AcuityResult.NoResultDebugProxy))]
    [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
    public class NoResult : global::VisionLog.AcuityResult
    {
      /// <summary>
      /// Hidden from the debugger's raw view; the debug proxy shows it as Item instead.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly global::VisionLog.AcuityResultType item;
      /// <summary>
      /// base(0) ties this class to tag 0. If it drifted from IsNoResult and the case 0 branches,
      /// comparisons would cast this object to another case and get null.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal NoResult(global::VisionLog.AcuityResultType item) : base(0)
      {
        this.item = item;
      }
      /// <summary>
      /// Attribute arguments are the case tag (0) and field index (0), matching base(0).
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 0)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public global::VisionLog.AcuityResultType Item
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return this.item;
        }
      }
    }
    /// <summary>
    /// Case 1 class; inside AcuityResult the name Decimal refers to this nested class rather than
    /// System.Decimal, which is why the value type is written with the decimal keyword throughout.
    /// </summary>
    [global::System.Serializable]
    [global::System.Runtime.CompilerServices.SpecialName]
    [global::System.Diagnostics.DebuggerTypeProxy(typeof(global::VisionLog.AcuityResult.DecimalDebugProxy))]
    [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
    public class Decimal : global::VisionLog.AcuityResult
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly decimal item;
      /// <summary>
      /// base(1) must stay in step with IsDecimal and the case 1 branches of every switch.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal Decimal(decimal item) : base(1)
      {
        this.item = item;
      }
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 0)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public decimal Item
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return this.item;
        }
      }
    }
    /// <summary>
    /// Case 2 class; its base(2) must match IsLogMAR and the case 2 branches.
    /// </summary>
    [global::System.Serializable]
    [global::System.Runtime.CompilerServices.SpecialName]
    [global::System.Diagnostics.DebuggerTypeProxy(typeof(global::VisionLog.AcuityResult.LogMarDebugProxy))]
    [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
    public class LogMAR : global::VisionLog.AcuityResult
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly decimal item;
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal LogMAR(decimal item) : base(2)
      {
        this.item = item;
      }
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 2, 0)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public decimal Item
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return this.item;
        }
      }
    }
    /// <summary>
    /// Case 3 class; its base(3) must match IsMetricSnellen6 and the case 3 branches.
    /// </summary>
    [global::System.Serializable]
    [global::System.Runtime.CompilerServices.SpecialName]
    [global::System.Diagnostics.DebuggerTypeProxy(typeof(global::VisionLog.AcuityResult.MetricSnellen6DebugProxy))]
    [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
    public class MetricSnellen6 : global::VisionLog.AcuityResult
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly decimal item;
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal MetricSnellen6(decimal item) : base(3)
      {
        this.item = item;
      }
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 3, 0)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public decimal Item
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return this.item;
        }
      }
    }
    /// <summary>
    /// Case 4 class; base(4) makes it sort after all other cases and must match
    /// IsImperialSnellen20.
    /// </summary>
    [global::System.Serializable]
    [global::System.Runtime.CompilerServices.SpecialName]
    [global::System.Diagnostics.DebuggerTypeProxy(typeof(global::VisionLog.AcuityResult.ImperialSnellen20DebugProxy))]
    [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
    public class ImperialSnellen20 : global::VisionLog.AcuityResult
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly decimal item;
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal ImperialSnellen20(decimal item) : base(4)
      {
        this.item = item;
      }
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 4, 0)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public decimal Item
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return this.item;
        }
      }
    }
    
    /// <summary>
    /// Named by NoResult's DebuggerTypeProxy attribute: the debugger wraps the instance in this
    /// class and lists its Item property in place of the hidden field.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    internal class NoResultDebugProxy
    {
      /// <summary>
      /// The wrapped instance; Item reads its internal field directly.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly global::VisionLog.AcuityResult.NoResult _obj;
      [global::System.Diagnostics.DebuggerNonUserCode]
      public NoResultDebugProxy(global::VisionLog.AcuityResult.NoResult obj)
      {
        this._obj = obj;
      }
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 0)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public global::VisionLog.AcuityResultType Item
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return this._obj.item;
        }
      }
    }
    
    /// <summary>
    /// Debugger view for Decimal, exposing the stored value as Item.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    internal class DecimalDebugProxy
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly global::VisionLog.AcuityResult.Decimal _obj;
      [global::System.Diagnostics.DebuggerNonUserCode]
      public DecimalDebugProxy(global::VisionLog.AcuityResult.Decimal obj)
      {
        this._obj = obj;
      }
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 0)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public decimal Item
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return this._obj.item;
        }
      }
    }
    
    /// <summary>
    /// Debugger view for LogMAR; its name is spelled LogMar, as the DebuggerTypeProxy attribute on
    /// LogMAR expects.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    internal class LogMarDebugProxy
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly global::VisionLog.AcuityResult.LogMAR _obj;
      [global::System.Diagnostics.DebuggerNonUserCode]
      public LogMarDebugProxy(global::VisionLog.AcuityResult.LogMAR obj)
      {
        this._obj = obj;
      }
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 2, 0)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public decimal Item
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return this._obj.item;
        }
      }
    }
    
    /// <summary>
    /// Debugger view for MetricSnellen6, exposing the stored value as Item.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    internal class MetricSnellen6DebugProxy
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly global::VisionLog.AcuityResult.MetricSnellen6 _obj;
      [global::System.Diagnostics.DebuggerNonUserCode]
      public MetricSnellen6DebugProxy(global::VisionLog.AcuityResult.MetricSnellen6 obj)
      {
        this._obj = obj;
      }
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 3, 0)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public decimal Item
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return this._obj.item;
        }
      }
    }
    
    /// <summary>
    /// Debugger view for ImperialSnellen20, exposing the stored value as Item.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    internal class ImperialSnellen20DebugProxy
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly global::VisionLog.AcuityResult.ImperialSnellen20 _obj;
      [global::System.Diagnostics.DebuggerNonUserCode]
      public ImperialSnellen20DebugProxy(global::VisionLog.AcuityResult.ImperialSnellen20 obj)
      {
        this._obj = obj;
      }
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 4, 0)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public decimal Item
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return this._obj.item;
        }
      }
    }
  }
  
}
