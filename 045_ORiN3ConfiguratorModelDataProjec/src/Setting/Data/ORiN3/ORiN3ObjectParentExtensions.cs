/*
 * Flattens a tree of ORiN3 configuration objects into lazy sequences by depth-first recursion over
 * each node's GetChildren(). GetDescendants walks every child that is itself a parent. Each typed
 * GetDescendantX method descends only through children of its matching obtainer interface and
 * yields only children of its matching data type. Nothing runs until the result is enumerated, and
 * each enumeration walks the tree again.
 */
using System.Collections.Generic;
using System.Linq;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

public static class ORiN3ObjectParentExtensions
{
    /// <summary>
    /// Post-order walk: a child's whole subtree is yielded before the child itself. For example,
    /// parent P with children A (holding B) and C yields B, A, C. Leaf children are yielded
    /// directly, and an empty parent yields nothing.
    /// </summary>
    public static IEnumerable<IORiN3ObjectData> GetDescendants(this IORiN3ParentData parent)
    {
        foreach (IORiN3ObjectData child in parent.GetChildren())
        {
            // Only children that are themselves parents are recursed into, so the depth of
            // recursion follows the depth of the tree.
            if (child is IORiN3ParentData childParent)
            {
                foreach (IORiN3ObjectData ret in GetDescendants(childParent))
                {
                    yield return ret;
                }
            }

            // Runs after the recursion, which is why an ancestor always comes after all of its
            // descendants.
            yield return child;
        }
    }

    /// <summary>
    /// Two passes over GetChildren(): first every nested obtainer is searched, then this level's
    /// own IORiN3Data children are yielded. So matches from deeper levels come before direct ones.
    /// For example, P with children X (an obtainer holding D1) and D2 yields D1, then D2.
    /// </summary>
    public static IEnumerable<IORiN3Data> GetDescendantORiN3s(this IORiN3Obtainer parent)
    {
        // A child that is not an IORiN3Obtainer is never searched, even if data of this type sits
        // further below it.
        foreach (var child in parent.GetChildren().OfType<IORiN3Obtainer>())
        {
            foreach (var model in GetDescendantORiN3s(child))
            {
                yield return model;
            }
        }

        // A child that is both an obtainer and data is searched in the first pass and also yielded
        // here.
        foreach (var child in parent.GetChildren().OfType<IORiN3Data>())
        {
            yield return child;
        }
    }

    /// <summary>
    /// Same two-pass order as GetDescendantORiN3s, typed for root objects.
    /// </summary>
    public static IEnumerable<IORiN3RootObjectData> GetDescendantRootObjects(this IORiN3RootObjectObtainer parent)
    {
        foreach (var child in parent.GetChildren().OfType<IORiN3RootObjectObtainer>())
        {
            foreach (var model in GetDescendantRootObjects(child))
            {
                yield return model;
            }
        }

        foreach (var child in parent.GetChildren().OfType<IORiN3RootObjectData>())
        {
            yield return child;
        }
    }

    /// <summary>
    /// Controllers nested under non-controller obtainers are not reached.
    /// </summary>
    public static IEnumerable<IORiN3ControllerData> GetDescendantControllers(this IORiN3ControllerObtainer parent)
    {
        foreach (var child in parent.GetChildren().OfType<IORiN3ControllerObtainer>())
        {
            foreach (var model in GetDescendantControllers(child))
            {
                yield return model;
            }
        }

        foreach (var child in parent.GetChildren().OfType<IORiN3ControllerData>())
        {
            yield return child;
        }
    }

    /// <summary>
    /// Same two-pass pattern: nested module obtainers first, then direct module data.
    /// </summary>
    public static IEnumerable<IORiN3ModuleData> GetDescendantModules(this IORiN3ModuleObtainer parent)
    {
        foreach (var child in parent.GetChildren().OfType<IORiN3ModuleObtainer>())
        {
            foreach (var model in GetDescendantModules(child))
            {
                yield return model;
            }
        }

        foreach (var child in parent.GetChildren().OfType<IORiN3ModuleData>())
        {
            yield return child;
        }
    }

    public static IEnumerable<IORiN3EventData> GetDescendantEvents(this IORiN3EventObtainer parent)
    {
        foreach (var child in parent.GetChildren().OfType<IORiN3EventObtainer>())
        {
            foreach (var model in GetDescendantEvents(child))
            {
                yield return model;
            }
        }

        foreach (var child in parent.GetChildren().OfType<IORiN3EventData>())
        {
            yield return child;
        }
    }

    public static IEnumerable<IORiN3FileData> GetDescendantFiles(this IORiN3FileObtainer parent)
    {
        foreach (var child in parent.GetChildren().OfType<IORiN3FileObtainer>())
        {
            foreach (var model in GetDescendantFiles(child))
            {
                yield return model;
            }
        }

        foreach (var child in parent.GetChildren().OfType<IORiN3FileData>())
        {
            yield return child;
        }
    }
    /// <summary>
    /// Only the job obtainer and job data interfaces are considered at each level.
    /// </summary>
    public static IEnumerable<IORiN3JobData> GetDescendantJobs(this IORiN3JobObtainer parent)
    {
        foreach (var child in parent.GetChildren().OfType<IORiN3JobObtainer>())
        {
            foreach (var model in GetDescendantJobs(child))
            {
                yield return model;
            }
        }

        foreach (var child in parent.GetChildren().OfType<IORiN3JobData>())
        {
            yield return child;
        }
    }

    public static IEnumerable<IORiN3StreamData> GetDescendantStreams(this IORiN3StreamObtainer parent)
    {
        foreach (var child in parent.GetChildren().OfType<IORiN3StreamObtainer>())
        {
            foreach (var model in GetDescendantStreams(child))
            {
                yield return model;
            }
        }

        foreach (var child in parent.GetChildren().OfType<IORiN3StreamData>())
        {
            yield return child;
        }
    }

    /// <summary>
    /// Nested variables are yielded before the direct variables of this parent.
    /// </summary>
    public static IEnumerable<IORiN3VariableData> GetDescendantVariables(this IORiN3VariableObtainer parent)
    {
        foreach (var child in parent.GetChildren().OfType<IORiN3VariableObtainer>())
        {
            foreach (var model in GetDescendantVariables(child))
            {
                yield return model;
            }
        }

        foreach (var child in parent.GetChildren().OfType<IORiN3VariableData>())
        {
            yield return child;
        }
    }
}
