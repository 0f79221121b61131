/*
 * Three unnamed line styles, selected by their number suffix.
 */
using UnityEngine;

public enum LineType {
    Type_0,
    Type_1,
    Type_2
}
