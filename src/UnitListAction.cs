/*
 * Declares UnitListAction as a CommonUnitAction subclass with no members of its own.
 */
using UnityEngine;

public class UnitListAction : CommonUnitAction {}
