/*
 * Provides TemporaryStore, the per-test store that the store test classes build, and tests the
 * policy, deployment and application group data objects against it. TemporaryStore creates a
 * unique temporary folder holding a small directory.txt, then points the console's global
 * synchronization settings at that folder; Dispose clears the setting and deletes the folder.
 * Tests create entities through the data classes, read them back by name or Guid, and check both
 * the TaskStatus results and the messages a DialogDriver records when an operation is refused.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using Obrotro.PasswordManager.Admin.CommonUI.Data;
using Obrotro.PasswordManager.Admin.Entities;
using Obrotro.PasswordManager.Admin.Entities.Exceptions;
using Obrotro.PasswordManager.SyncPoint;
using Obrotro.PasswordManager.UI.DataObject;
using Obrotro.PasswordManager.UI.Localisation;
using Xunit;
using TaskStatus = Obrotro.PasswordManager.Admin.CommonUI.Data.ValueData.TaskStatus;

namespace Tests
{
    /// <summary>
    /// A central store in a new temporary folder, named through the console's own settings
    /// (Globals.DataContainer.SynchronizationType.CentralStoreDetails), with a small directory.
    /// Tests that use the store join the "Store" collection, so that they never run at the same
    /// time as another test that points the settings elsewhere.
    /// </summary>
    public sealed class TemporaryStore : IDisposable
    {
        /// <summary>
        /// A fresh GUID in the folder name gives every store instance its own folder.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "pmstore-" + Guid.NewGuid().ToString("N"));

        public TemporaryStore()
        {
            LocalisedString.Register();
            Directory.CreateDirectory(Folder);
            // Each line has the form type|path|sid, and the Domain and Organization lines carry no
            // sid. The deployment tests use the three Organization paths as locations;
            // example.com/Nowhere is not listed, and the move test depends on that.
            File.WriteAllLines(Path.Combine(Folder, "directory.txt"), new string[]
            {
                "# type|path|sid",
                "Domain|example.com",
                "Organization|example.com/Sales",
                "Organization|example.com/Marketing",
                "Organization|example.com/Support",
                "User|example.com/Sales/alice|S-1-5-21-7-1001",
                "Group|example.com/Sales/Staff|S-1-5-21-7-2001",
            });
            Globals.DataContainer.SynchronizationType.Type = SyncTypes.FileShare;
            // These settings are global and shared by every test, which is why the store classes
            // are kept in one collection.
            Globals.DataContainer.SynchronizationType.CentralStoreDetails = Folder;
        }

        public void Dispose()
        {
            // The setting is cleared before the folder is deleted, so it never points at a folder
            // that is gone.
            Globals.DataContainer.SynchronizationType.CentralStoreDetails = string.Empty;
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>
    /// xUnit never runs test classes that share a collection name at the same time; this empty
    /// class only carries the definition.
    /// </summary>
    [CollectionDefinition("Store")]
    public class StoreCollection
    {
    }

    [Collection("Store")]
    public class StoreTests : IDisposable
    {
        private readonly TemporaryStore m_store = new TemporaryStore();

        public void Dispose()
        {
            m_store.Dispose();
        }

        private static PolicyData NewPolicy(string name, int minLength)
        {
            PolicyData policy = new PolicyData(null);
            policy.Name = name;
            // The policy is only built here; each caller calls CreatePolicy and checks its status.
            policy.MinLength = minLength;
            return policy;
        }

        private static DeploymentData NewDeployment(string name, string location)
        {
            DeploymentData deployment = new DeploymentData(null, null);
            deployment.Name = name;
            deployment.SyncPointLocation = location;
            Assert.Equal(TaskStatus.Successful, deployment.CreateDeployment());
            return deployment;
        }

        private static AppGroupData NewGroup(DeploymentData deployment, string name)
        {
            AppGroupData group = new AppGroupData(null, null, "PM_DEPLOYMENT:" + deployment.Guid);
            group.Name = name;
            group.AppGroup.PolicyGuid = PolicyData.DefaultPolicyGuid;
            // The group is not saved here; callers call CreateApplicationGroup themselves.
            return group;
        }

        #region Policies

        [Fact]
        public void PolicyIsCreatedReadEditedCopiedRenamedAndDeleted()
        {
            PolicyData created = NewPolicy("Web", 7);
            Assert.Equal(TaskStatus.Success, created.CreatePolicy());

            PolicyData read = new PolicyData("Web", created.Guid);
            Assert.Equal(7, read.MinLength);
            read.MinLength = 9;
            // Each operation returns its own success value (Success, OperationSuccessfully, Done),
            // and the test checks each one exactly.
            Assert.Equal(TaskStatus.OperationSuccessfully, read.Edit(null));
            Assert.Equal(9, new PolicyData("Web").MinLength);

            Assert.Equal(TaskStatus.Success, new PolicyData("Web").Copy("Web copy"));
            PolicyData copy = new PolicyData("Web copy");
            Assert.Equal(9, copy.MinLength);
            // The copy carries the settings over but gets a new Guid.
            Assert.NotEqual(created.Guid, copy.Guid);

            Assert.Equal(TaskStatus.Success, copy.Rename("Intranet", null));
            Assert.Equal(copy.Guid, new PolicyData("Intranet").Guid);
            // After the rename, reading by the old name throws EntityNotFoundException.
            Assert.Throws<EntityNotFoundException>(delegate { new PolicyData("Web copy"); });

            Assert.Equal(TaskStatus.Done, new PolicyData("Intranet").Delete(null));
            Assert.Throws<EntityNotFoundException>(delegate { new PolicyData("Intranet"); });
            // Three remain: the two built-in policies and "Web".
            Assert.Equal(3, PolicyData.AllPolicyEntities.Count);
        }

        [Fact]
        public void NewStoreHoldsTheBuiltInPoliciesWhichCanBeNeitherDeletedNorRenamed()
        {
            NameValueCollection all = PolicyData.AllPolicyEntities;
            Assert.Equal(PolicyData.DefaultPolicyGuid, all["Default Policy"]);
            Assert.Equal(PolicyData.DomainPolicyGuid, all["Domain Policy"]);

            using (DialogDriver driver = new DialogDriver())
            {
                PolicyData builtIn = new PolicyData("Default Policy", PolicyData.DefaultPolicyGuid);
                // Refused operations return Failure, and each one adds one message, in the order
                // of the calls.
                Assert.Equal(TaskStatus.Failure, builtIn.Delete(null));
                Assert.Equal(TaskStatus.Failure, builtIn.Rename("Mine", null));
                Assert.Equal(TaskStatus.Failure, new PolicyData("Domain Policy", PolicyData.DomainPolicyGuid).Delete(null));
                Assert.Equal(new string[]
                {
                    "The default policy cannot be deleted.",
                    "The default policy cannot be renamed.",
                    "The domain policy cannot be deleted."
                }, driver.Messages.ToArray());
            }
            Assert.Equal(2, PolicyData.AllPolicyEntities.Count);
            Assert.Equal("Default Policy", new PolicyData("Default Policy", PolicyData.DefaultPolicyGuid).Name);
        }

        [Fact]
        public void PolicyBreakingARuleOrTakingAUsedNameIsRefused()
        {
            using (DialogDriver driver = new DialogDriver())
            {
                PolicyData tooShort = NewPolicy("Short", 6);
                tooShort.MaxLength = 4;
                Assert.Equal(TaskStatus.Failure, tooShort.CreatePolicy());
                // "domain policy" clashes with the built-in "Domain Policy", so policy names are
                // compared without regard to case.
                Assert.Equal(TaskStatus.Failure, NewPolicy("domain policy", 6).CreatePolicy());
                Assert.Equal(new string[]
                {
                    "The minimum password length cannot be greater than the maximum length.",
                    "A policy with this name already exists."
                }, driver.Messages.ToArray());
            }
            // Neither refused policy was stored, so only the two built-in policies remain.
            Assert.Equal(2, PolicyData.AllPolicyEntities.Count);
        }

        [Fact]
        public void FailureOfTheStoreIsNotReportedAsSuccess()
        {
            PolicyData policy = NewPolicy("Gone", 6);
            Assert.Equal(TaskStatus.Success, policy.CreatePolicy());
            // Deleting through a second object leaves policy holding an entity that no longer
            // exists.
            Assert.Equal(TaskStatus.Success, new PolicyData("Gone").Delete(null));
            using (DialogDriver driver = new DialogDriver())
            {
                // Editing the deleted policy returns UNEXPECTED rather than a success value, and
                // shows exactly one message naming it.
                Assert.Equal(TaskStatus.UNEXPECTED, policy.Edit(null));
                Assert.Single(driver.Messages);
                Assert.Contains("No Policy 'Gone' was found.", driver.Messages[0]);
            }
        }

        #endregion

        #region Deployments

        [Fact]
        public void DeploymentIsCreatedEditedCopiedMovedRenamedRedirectedAndDeleted()
        {
            DeploymentData created = NewDeployment("Sales", "example.com/Sales");
            // The group is created so the copy can be checked to carry it along.
            Assert.Equal(TaskStatus.Success, NewGroup(created, "Office").CreateApplicationGroup());

            DeploymentData read = new DeploymentData("Sales", created.Guid);
            Assert.Equal("example.com/Sales", read.SyncPointLocation);
            read.AllowPause = false;
            read.Description = "Sales staff";
            Assert.Equal(TaskStatus.Success, read.Edit(null));
            Assert.False(new DeploymentData("Sales", created.Guid).AllowPause);

            DeploymentData copy = new DeploymentData("Sales", created.Guid);
            // After Copy, the copy object holds the new deployment's Guid, which is why copied is
            // read using copy.Guid.
            Assert.Equal(TaskStatus.Successful, copy.Copy("Marketing", "example.com/Marketing"));
            DeploymentData copied = new DeploymentData("Marketing", copy.Guid);
            Assert.NotEqual(created.Guid, copied.Guid);
            Assert.Equal("Sales staff", copied.Description);
            Assert.Equal("example.com/Marketing", copied.SyncPointLocation);
            // The group "Office" is found under the new deployment's path, so the copy duplicated
            // it.
            Assert.Equal("Office", new AppGroupData("Office", null, "PM_DEPLOYMENT:" + copied.Guid).Name);

            Assert.Equal(TaskStatus.Successful, copied.Move("example.com/Support"));
            Assert.Equal("example.com/Support", new DeploymentData("Marketing", copied.Guid).SyncPointLocation);

            Assert.Equal(TaskStatus.Successful, copied.Rename("Support", null));
            Assert.Equal(copied.Guid, DeploymentData.GetDeploymentByName("Support").Guid);

            ISyncPointReference target = new SyncPointReference(SyncPointType.ImprovedFileShare_NT, @"\\server\share", null, null, null);
            Assert.Equal(TaskStatus.Successful, copied.RedirectUsers(target, null));
            Assert.Equal(@"\\server\share", new DeploymentData("Support", copied.Guid).RedirectUserPath);

            Assert.Equal(TaskStatus.Successful, copied.Delete(null));
            Assert.Throws<EntityNotFoundException>(delegate { DeploymentData.GetDeploymentByGuidPath("PM_DEPLOYMENT:" + copied.Guid); });
            // AllEntities is keyed by name, and only Sales is left after the copy is deleted.
            Assert.Equal(new string[] { "Sales" }, new DeploymentData(null, null).AllEntities.AllKeys);
        }

        [Fact]
        public void DeploymentCopyOrMoveToAUsedOrUnknownLocationIsRefused()
        {
            NewDeployment("Sales", "example.com/Sales");
            DeploymentData support = NewDeployment("Support", "example.com/Support");
            using (DialogDriver driver = new DialogDriver())
            {
                // The four refusals cover a location already in use, a location not in the
                // directory, a name already in use and an empty name. Each returns Cancelled and
                // records one message, in the order checked below.
                Assert.Equal(TaskStatus.Cancelled, support.Copy("Other", "example.com/Sales"));
                Assert.Equal(TaskStatus.Cancelled, support.Move("example.com/Nowhere"));
                Assert.Equal(TaskStatus.Cancelled, support.Copy("Sales", "example.com/Marketing"));
                Assert.Equal(TaskStatus.Cancelled, support.Copy(string.Empty, "example.com/Marketing"));
                Assert.Equal(new string[]
                {
                    "The location is already used by another deployment.",
                    "The sync point path is not valid or cannot be found.",
                    "A deployment with this name already exists.",
                    "The deployment name cannot be empty."
                }, driver.Messages.ToArray());
            }
            // The refused move leaves Support at its old location, and the refused copies created
            // no deployment.
            Assert.Equal("example.com/Support", new DeploymentData("Support", support.Guid).SyncPointLocation);
            Assert.Equal(2, support.AllEntities.Count);
        }

        #endregion

        #region Application groups

        [Fact]
        public void ApplicationGroupIsCreatedEditedRenamedAndDeleted()
        {
            DeploymentData deployment = NewDeployment("Sales", "example.com/Sales");
            string path = "PM_DEPLOYMENT:" + deployment.Guid;
            AppGroupData group = NewGroup(deployment, "Office");
            // Creating the group returns Successful, while the edit, rename and delete below
            // return Success.
            Assert.Equal(TaskStatus.Successful, group.CreateApplicationGroup());

            AppGroupData read = new AppGroupData("Office", group.Guid, path);
            read.AppGroup.IsPasswordSharing = true;
            Assert.Equal(TaskStatus.Success, read.Edit(null));
            Assert.True(new AppGroupData("Office", null, path).AppGroup.IsPasswordSharing);

            Assert.Equal(TaskStatus.Success, read.Rename("Back office", null));
            Assert.Equal(group.Guid, new AppGroupData("Back office", null, path).Guid);

            Assert.Equal(TaskStatus.Success, read.Delete(null));
            // The deployment holds no other group, so nothing remains after the delete.
            Assert.Empty(read.AllEntities);
        }

        [Fact]
        public void ApplicationGroupNameUsedInTheDeploymentOrReservedIsRefused()
        {
            DeploymentData sales = NewDeployment("Sales", "example.com/Sales");
            DeploymentData support = NewDeployment("Support", "example.com/Support");
            Assert.Equal(TaskStatus.Success, NewGroup(sales, "Office").CreateApplicationGroup());
            // The same group name is allowed in a different deployment.
            Assert.Equal(TaskStatus.Success, NewGroup(support, "Office").CreateApplicationGroup());
            using (DialogDriver driver = new DialogDriver())
            {
                // "OFFICE" clashes with "Office" in the same deployment, so names are compared
                // without regard to case.
                Assert.Equal(TaskStatus.Failure, NewGroup(sales, "OFFICE").CreateApplicationGroup());
                AppGroupData other = NewGroup(sales, "Web");
                Assert.Equal(TaskStatus.Success, other.CreateApplicationGroup());
                Assert.Equal(TaskStatus.Failure, other.Rename("Office", null));
                // "Domain" is refused as a reserved name, even though no group of that name
                // exists.
                Assert.Equal(TaskStatus.Failure, other.Rename("Domain", null));
                Assert.Equal(new string[]
                {
                    "An application group with this name already exists in the deployment.",
                    "An application group with this name already exists in the deployment.",
                    "The name Domain is reserved."
                }, driver.Messages.ToArray());
            }
            // Sales ends up holding only the two groups that were created successfully, and the
            // refused renames left "Web" unchanged.
            Assert.Equal(new string[] { "Office", "Web" }, new AppGroupData(null, null, "PM_DEPLOYMENT:" + sales.Guid).AllEntities.AllKeys);
        }

        #endregion
    }
}
