/*
 * Decides whether an imported entity already has a row in the main document's database, matched by
 * its catalog id, and returns that row's ID. The general Test picks a type-specific overload from
 * the entity's runtime type. Most overloads pass the entity and its CatalogId to one shared
 * helper. That helper resolves the entity's takeoff table and hands the query to
 * TestCatalogIdExistInDatabase.Default.
 */
using System;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Common;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Model;


namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Utility
{
    public sealed class TestEntityExistInDatabaseByCatalogId : ITestEntityExistInDatabase
    {
        /// <summary>
        /// Returns true only when a matching row was found and its ID parsed, with id set to that
        /// row's ID.
        /// </summary>
        public bool Test(Entity entity, out long id)
        {
            // An entity that matches none of the branches returns false with id -1.
            id = -1L;
            bool res = false;
            // The type tests run in this order and the first match wins, so a type derived from an
            // earlier one takes that earlier branch.
            if (entity is ItemGroupEntity ig)
            {
                res = Test(ig, out id);
            }
            else if (entity is ItemEntity i)
            {
                res = Test(i, out id);
            }
            else if (entity is ObjectEntity o)
            {
                res = Test(o, out id);
            }
            else if (entity is StepEntity s)
            {
                res = Test(s, out id);
            }
            else if (entity is ObjectStepEntity os)
            {
                res = Test(os, out id);
            }
            else if (entity is ResourceGroupEntity rg)
            {
                res = Test(rg, out id);
            }
            else if (entity is ResourceEntity r)
            {
                res = Test(r, out id);
            }
            else if (entity is StepResourceEntity sr)
            {
                res = Test(sr, out id);
            }
            else if (entity is ObjectResourceEntity objectResource)
            {
                res = Test(objectResource, out id);
            }

            return res;
        }

        public bool Test(ItemGroupEntity entity, out long id)
        {
            return TestIfEntityExistInDatabaseById(entity, entity.CatalogId, out id);
        }

        public bool Test(ItemEntity entity, out long id)
        {
            return TestIfEntityExistInDatabaseById(entity, entity.CatalogId, out id);
        }

        public bool Test(ObjectEntity entity, out long id)
        {
            throw new InvalidOperationException(@"not implemented");
        }

        public bool Test(StepEntity entity, out long id)
        {
            return TestIfEntityExistInDatabaseById(entity, entity.CatalogId, out id);
        }

        public bool Test(ObjectStepEntity entity, out long id)
        {
            throw new InvalidOperationException(@"not implemented");
        }

        public bool Test(ResourceGroupEntity entity, out long id)
        {
            return TestIfEntityExistInDatabaseById(entity, entity.CatalogId, out id);
        }

        public bool Test(ResourceEntity entity, out long id)
        {
            return TestIfEntityExistInDatabaseById(entity, entity.CatalogId, out id);
        }

        public bool Test(StepResourceEntity entity, out long id)
        {
            return TestIfEntityExistInDatabaseById(entity, entity.CatalogId, out id);
        }

        public bool Test(ObjectResourceEntity entity, out long id)
        {
            throw new InvalidOperationException(@"not implemented");
        }

        private static bool TestIfEntityExistInDatabaseById(Entity entity, Guid? catalogId, out long id)
        {
            id = -1L;
            // A missing or empty catalog id counts as not found and returns false with id -1
            // without touching the database.
            if (!catalogId.HasValue || catalogId.Value == Guid.Empty)
            {
                return false;
            }

            // The entity supplies its own takeoff table, so one helper serves item groups, items,
            // steps, resource groups, resources and step resources.
            TakeoffTable table = entity.GetTakeoffTable();
            // The catalog id column name is read from the takeoff's Items table and is used with
            // whichever table the entity maps to.
            string catalogIdColumnName = Application.MainDocument.GetTakeoff().Items.CatalogId.Name;
            return TestCatalogIdExistInDatabase.Default.TestIfIdExistInDatabase(table.DbTableName, catalogIdColumnName, catalogId.Value, out id);
        }
    }
}
