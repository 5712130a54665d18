/*
 * Orders two entries field by field for structural comparison: location, then measurements, then
 * custom data, then comments, returning the first nonzero result. The entry's time is not compared
 * here. Each method takes a result n from an earlier step and passes a positive one straight
 * through. The two methods differ only in whether F#'s generic comparer or the caller's comparer
 * is used.
 */
using System;
using System.Collections;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace VisionLog.Comparison {
  internal static class EntryComparer {
    internal static int CompareEntries(VisionLog.Entry @this, VisionLog.Entry obj, int n, Microsoft.FSharp.Core.Unit unitVar) {
      // Only a positive n ends early. Zero or a negative n carries on to the fields.
      if(n > 0) {
        return n;
      }
      
      // Locations are F# options, so a missing location (None) sorts before any given one, and two
      // given locations compare as strings.
      int locationResult = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(LanguagePrimitives.GenericComparer, @this.Location, obj.Location);
      if(locationResult < 0) {
        return locationResult;
      }
      
      if(locationResult > 0) {
        return locationResult;
      }
      
      int measurementsResult;
      IComparer comparer = LanguagePrimitives.GenericComparer;
      FSharpList<Tuple<VisionLog.EyeSide, VisionLog.Measurement, FSharpList<VisionLog.CustomData>>> leftMeasurements = @this.Measurements;
      FSharpList<Tuple<VisionLog.EyeSide, VisionLog.Measurement, FSharpList<VisionLog.CustomData>>> rightMeasurements = obj.Measurements;
      // Lists compare element by element, and a list that is a prefix of the other sorts first.
      // Each tuple compares eye side, then measurement, then its custom data.
      measurementsResult = leftMeasurements.CompareTo(rightMeasurements, comparer);
      if(measurementsResult < 0) {
        return measurementsResult;
      }
      
      if(measurementsResult > 0) {
        return measurementsResult;
      }
      
      comparer = LanguagePrimitives.GenericComparer;
      int customResult;
      FSharpList<VisionLog.CustomEntryData> leftCustom = @this.CustomData;
      FSharpList<VisionLog.CustomEntryData> rightCustom = obj.CustomData;
      customResult = leftCustom.CompareTo(rightCustom, comparer);
      if(customResult < 0) {
        return customResult;
      }
      
      if(customResult > 0) {
        return customResult;
      }
      
      comparer = LanguagePrimitives.GenericComparer;
      FSharpList<string> leftComments = @this.Comments;
      FSharpList<string> rightComments = obj.Comments;
      // Comments decide last, and equal comments give 0.
      return leftComments.CompareTo(rightComments, comparer);
    }
    
    /// <summary>
    /// Takes the same steps as CompareEntries, but every field comparison goes through comp, so a
    /// caller's comparer also reaches nested values.
    /// </summary>
    internal static int CompareEntriesWithComparer(System.Collections.IComparer comp, VisionLog.Entry @this, VisionLog.Entry objTemp, int n, Microsoft.FSharp.Core.Unit unitVar) {
      if(n > 0) {
        return n;
      }
      
      int locationResult = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(comp, @this.Location, objTemp.Location);
      if(locationResult < 0) {
        return locationResult;
      }
      
      if(locationResult > 0) {
        return locationResult;
      }
      
      int measurementsResult;
      FSharpList<Tuple<VisionLog.EyeSide, VisionLog.Measurement, FSharpList<VisionLog.CustomData>>> leftMeasurements = @this.Measurements;
      FSharpList<Tuple<VisionLog.EyeSide, VisionLog.Measurement, FSharpList<VisionLog.CustomData>>> rightMeasurements = objTemp.Measurements;
      measurementsResult = leftMeasurements.CompareTo(rightMeasurements, comp);
      if(measurementsResult < 0) {
        return measurementsResult;
      }
      
      if(measurementsResult > 0) {
        return measurementsResult;
      }
      
      int customResult;
      FSharpList<VisionLog.CustomEntryData> leftCustom = @this.CustomData;
      FSharpList<VisionLog.CustomEntryData> rightCustom = objTemp.CustomData;
      customResult = leftCustom.CompareTo(rightCustom, comp);
      if(customResult < 0) {
        return customResult;
      }
      
      if(customResult > 0) {
        return customResult;
      }
      
      FSharpList<string> leftComments = @this.Comments;
      FSharpList<string> rightComments = objTemp.Comments;
      return leftComments.CompareTo(rightComments, comp);
    }
  }
}
