// Stand-in for Behavior Designer's task API (BehaviorDesigner.Runtime): the shared variables and
// the task base classes that the behaviour tree's conditions derive from.
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class SharedVariable<T>
    {
        public T Value { get; set; }
    }

    public class SharedGameObject : SharedVariable<GameObject>
    {
    }

    public class SharedFloat : SharedVariable<float>
    {
    }
}

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus
    {
        Failure,
        Success
    }

    public abstract class Task
    {
        /// <summary>
        /// The object whose tree runs this task.
        /// </summary>
        public GameObject gameObject;

        public virtual void OnStart()
        {
        }

        public virtual TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }

        /// <summary>
        /// The object given, else the task's own.
        /// </summary>
        protected GameObject GetDefaultGameObject(GameObject go)
        {
            return go == null ? gameObject : go;
        }
    }

    public abstract class Conditional : Task
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TaskCategoryAttribute : Attribute
    {
        public TaskCategoryAttribute(string category)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }
}
