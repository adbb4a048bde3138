/*
 * Enums that describe implicit use, collection access and assertion conditions. The Flags enums
 * combine by bitwise OR.
 */
using System;

#pragma warning disable 1591

namespace Garlavo.Wpf.NetCore.Utils
{
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Default is Access | Assign | InstantiatedWithFixedConstructorSignature, which is 7.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8,
    }

    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = Itself,
        Itself = 1,
        Members = 2,
        WithMembers = Itself | Members,
        WithInheritors = 4,
    }

    [Flags]
    public enum CollectionAccessType
    {
        None = 0b000,
        Read = 0b001,
        ModifyExistingContent = 0b010,
        /// <summary>
        /// 0b100 | 0b010 gives 6, so UpdatedContent also carries the ModifyExistingContent bit.
        /// </summary>
        UpdatedContent = 0b100 | ModifyExistingContent,
    }

    public enum AssertionConditionType
    {
        IS_TRUE = 0,
        IS_FALSE,
        IS_NULL,
        IS_NOT_NULL,
    }
}
