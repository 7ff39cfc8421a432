/*
 * Fills plain .NET objects from a PXObject tree by matching numeric ids: each field's FieldId and
 * each child's AttributeId is looked up against the PropertyIdAttribute values on the target
 * type's public properties. Both Deserialize overloads lead into PopulateObjectFromPXObject, which
 * sets single values, rebuilds list properties and recurses into child objects with freshly
 * created instances. The id table for each type is built once by reflection and kept in
 * PropertyCache for the life of the deserializer. Values that cannot be set are logged to the
 * console and skipped, while a collection type without an Add method throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PXtractorLibrary.Serializable
{
    public class GenericDeserializer
    {
        /// <summary>
        /// Maps each target type to its PropertyId-to-property table. A type gets an entry the
        /// first time it is seen, even if the entry is empty, so later lookups that miss need no
        /// reflection.
        /// </summary>
        private readonly Dictionary<Type, Dictionary<uint, PropertyInfo>> PropertyCache = [];

        /// <summary>
        /// Returns the public property whose PropertyIdAttribute Id equals propertyId, or null. The
        /// first call for a type scans every public property and caches the full table. For
        /// example, a type with ids 1 and 2 caches {1, 2}, and a later query for 3 returns null
        /// straight from the cache.
        /// </summary>
        private PropertyInfo? GetPropertyToSet(object targetObject, uint propertyId)
        {
            // Cache & lookup
            if(PropertyCache.TryGetValue(targetObject.GetType(), out var props))
            {
                if(props.TryGetValue(propertyId, out var prop))
                {
                    return prop;
                }
                return null;
            }
            var properties = targetObject.GetType().GetProperties();
            var propDic = new Dictionary<uint, PropertyInfo>();
            foreach (var prop in properties)
            {
                if (prop.GetCustomAttributes(typeof(PropertyIdAttribute), false).FirstOrDefault() is PropertyIdAttribute propertyIdAttribute)
                {
                    // If two properties on one type share an Id, Dictionary.Add throws, so ids
                    // must be unique per type.
                    propDic.Add(propertyIdAttribute.Id, prop);
                }
            }

            PropertyCache.Add(targetObject.GetType(), propDic);

            if (propDic.TryGetValue(propertyId, out var result))
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// Populates an existing instance in place and returns that same reference.
        /// </summary>
        public object Deserialize(object target, PXObject sourceObject)
        {
            PopulateObjectFromPXObject(target, sourceObject);
            return target;
        }

        /// <summary>
        /// Creates T through its parameterless constructor, then populates it.
        /// </summary>
        public T Deserialize<T>(PXObject sourceObject) where T : new()
        {
            var targetObject = new T();
            PopulateObjectFromPXObject(targetObject, sourceObject);
            return targetObject;
        }

        /// <summary>
        /// Handles all fields first, then all child objects, and returns targetObject itself.
        /// </summary>
        public object PopulateObjectFromPXObject(object targetObject, PXObject sourceObject)
        {
            foreach (var fieldDef in sourceObject.Fields)
            {
                var prop = GetPropertyToSet(targetObject, fieldDef.Value.FieldId);
                if (prop != null)
                {
                    // List
                    if (fieldDef.Value.IsList)
                    {
                        // A new list of the declared property type replaces whatever the property
                        // held, so that type must be concrete and have a parameterless
                        // constructor. Values are then appended to the new list through
                        // reflection.
                        var list = Activator.CreateInstance(prop.PropertyType);
                        prop.SetValue(targetObject, list);

                        // The element type is read only for the log message below. Each value goes
                        // to Add as the object returned by ValueAsObject.
                        var listType = prop.PropertyType.GenericTypeArguments[0];
                        var method = prop.PropertyType.GetMethod("Add");
                        if (method != null)
                        {
                            Console.WriteLine($"Setting {fieldDef.Value.Values.Count} {listType.Name} values in array");
                            foreach (var v in fieldDef.Value.Values)
                            {
                                // A value that Add rejects is logged, and the rest of the list is
                                // still filled.
                                try
                                {
                                    method.Invoke(list, [v.ValueAsObject()]);
                                }
                                catch(Exception e)
                                {
                                    Console.WriteLine($"Exception setting value in array\n{e}");
                                }
                            }
                        }
                        else
                        {
                            throw new Exception("Add not found");
                        }
                        continue;
                    }

                    // Single value
                    try
                    {
                        // If a value's runtime type does not fit the property, SetValue throws.
                        // The failure is logged with the value type and the property name, and the
                        // field is skipped.
                        prop.SetValue(targetObject, fieldDef.Value.Value.ValueAsObject());
                    }
                    catch(Exception)
                    {
                        Console.WriteLine($"Failed to set {fieldDef.Value.ValueType} on prop {prop.Name}");
                    }
                }
                else
                {
                    // Fields with this one id are skipped without a log line. Every other
                    // unmatched id is reported in hex, so 255 prints as 0x000000FF.
                    if(fieldDef.Value.FieldId != 191211717)
                        Console.WriteLine($"Target not found, looking for a {fieldDef.Value.ValueType} with Id 0x{fieldDef.Value.FieldId:X8} in {targetObject.GetType().FullName} ");
                }
            }
            foreach (var childObject in sourceObject.ChildObjects)
            {
                // Children with AttributeId 0 are treated as list elements. A new element is
                // created and appended either to the target's property tagged with Id 0 or, if
                // there is none, to the target itself when the target is a generic collection.
                if(childObject.Value.AttributeId == 0)
                {
                    var prop = GetPropertyToSet(targetObject, childObject.Value.AttributeId);
                    if (prop != null)
                    {
                        // The property type must be generic, and its first type argument gives the
                        // element class. The list must already exist on the target, because Add is
                        // invoked on the property's current value rather than on a new list.
                        var listType = prop.PropertyType;
                        var classType = listType.GenericTypeArguments[0];
                        var newClass = Activator.CreateInstance(classType);
                        
                        var method = listType.GetMethod("Add");
                        if (method != null)
                        {
                            // The element is appended first and then filled by the recursive call
                            // below on the same newClass object.
                            method.Invoke(prop.GetValue(targetObject), [newClass]);
                        }
                        else
                        {
                            throw new Exception("Add not found 2");
                        }
                        
 
                        PopulateObjectFromPXObject(newClass, childObject.Value);
                    }
                    else
                    {
                        // This miss is logged even when the generic fallback below succeeds.
                        Console.WriteLine($"Target not found, looking for a child property with Id {childObject.Value.AttributeId} in {targetObject.GetType().FullName} ");
                        // Fallback for a target that is itself a generic type such as a List<T>.
                        // Its first type argument gives the element class, and its own Add method
                        // receives the new element.
                        var genericArguments = targetObject.GetType().GetGenericArguments();
                        if(genericArguments.Length > 0)
                        {
                            var listClassType = genericArguments[0];

                            var newClass = Activator.CreateInstance(listClassType);
                            
                            var method = targetObject.GetType().GetMethod("Add");
                            if (method != null)
                            {
                                method.Invoke(targetObject, [newClass]);
                            }
                            else
                            {
                                throw new Exception("Add not found 2");
                            }
                            

                            PopulateObjectFromPXObject(newClass, childObject.Value); 
                        }
                        
                    }
                }
                else 
                { 
                    // A non-zero AttributeId names one nested object. A fresh instance of the
                    // property's type replaces any previous value and is filled recursively from
                    // the child.
                    var prop = GetPropertyToSet(targetObject, childObject.Value.AttributeId);
                    if (prop != null)
                    {
                        var newClass = Activator.CreateInstance(prop.PropertyType);
                        prop.SetValue(targetObject, newClass);

                        PopulateObjectFromPXObject(newClass, childObject.Value);
                    }
                    else
                    {
                        Console.WriteLine($"Target not found, looking for a child property with Id {childObject.Value.AttributeId} in {targetObject.GetType().FullName} ");
                    }
                }

            }

            return targetObject;
        }
    }
}
