/*
 * Exercises the customer jobs end to end against the database: each test builds a customer with a
 * fresh code from Database.NewCode, saves it through CustomerManager or the Customer screen, and
 * reads it back. The first test checks that address details are saved with the customer and that
 * one removed address is deleted when passed in the deleted-address collection. The second drives
 * the screen's text boxes, terms fields and buttons, and checks that the typed terms come back
 * after a save, a search and a reselect. The third checks that Delete leaves a customer that has a
 * sales invoice, using Database.ClosingMessages to close the message box the manager shows.
 */
using System.Linq;
using System.Windows.Forms;
using CalvaLin.Bll;
using CalvaLin.BusinessEntities;
using Xunit;

namespace CalvaLin.Tests
{
    using Customer = CalvaLin.BusinessEntities.Customer;

    /// <summary>
    /// The Customer screen's jobs, through CustomerManager, against the PostgreSQL database.
    /// </summary>
    public class CustomerJobTests
    {
        /// <summary>
        /// Builds an unsaved customer whose name is "Customer " plus its unique code, so a test can
        /// check the stored name and find the row by code alone.
        /// </summary>
        private static Customer NewCustomer()
        {
            string myCode = Database.NewCode();
            return new Customer { mCode = myCode, mName = "Customer " + myCode, mTinNo = "123-456", mUserId = 3 };
        }

        private static CustomerAddressesDetailCollection AddressesOf(int customerId)
        {
            // Reads the address rows stored for a customer id from the database, not from the
            // in-memory collection, so the assertions see what the save actually wrote.
            return CustomerAddressesDetailManager.GetList(new CustomerAddressesDetailCriteria { mCustomerId = customerId });
        }

        [Fact]
        public void CustomerKeepsItsAddressesAndLosesTheRemovedOne()
        {
            Customer myCustomer = NewCustomer();
            myCustomer.mCustomerAddressesDetailCollection = new CustomerAddressesDetailCollection
            {
                new CustomerAddressesDetail { mName = "Main office", mCity = "Makati", mIsDefault = true },
                new CustomerAddressesDetail { mName = "Warehouse", mCity = "Pasig" }
            };
            // Save returns the new id, and the two addresses in the collection are stored with the
            // customer in the same call.
            int myId = CustomerManager.Save(myCustomer);
            Assert.Equal("Customer " + myCustomer.mCode, CustomerManager.GetItem(myId).mName);
            // The code is unique, so a count filtered by it must be exactly one.
            Assert.Equal(1, CustomerManager.SelectCountForGetList(new CustomerCriteria { mCode = myCustomer.mCode }));

            CustomerAddressesDetailCollection myAddresses = AddressesOf(myId);
            Assert.Equal(2, myAddresses.Count);
            CustomerAddressesDetail myWarehouse = myAddresses.Find(a => a.mName == "Warehouse");
            myAddresses.Remove(myWarehouse);
            myCustomer.mCustomerAddressesDetailCollection = myAddresses;
            // The kept addresses and the removed one travel separately: the save receives the
            // remaining list and also the removed address in the deleted collection.
            myCustomer.mDeletedCustomerAddressesDetailCollection = new CustomerAddressesDetailCollection { myWarehouse };
            CustomerManager.Save(myCustomer);

            // Only the Makati address may remain after the second save.
            Assert.Equal("Makati", Assert.Single(AddressesOf(myId)).mCity);
            Assert.Equal(myId, CustomerManager.Delete(myCustomer));
            Assert.Null(CustomerManager.GetItem(myId));
        }

        [Fact]
        public void CustomerScreenShowsTheTermsTypedWhenTheCustomerIsOpenedAgain()
        {
            string myCode = Database.NewCode();
            using (CalvaLin.Customer.Default myForm = new CalvaLin.Customer.Default())
            {
                myForm.Show();
                myForm.Controls.Find("myCodeTextBox", true)[0].Text = myCode;
                myForm.Controls.Find("myNameTextBox", true)[0].Text = "Customer " + myCode;
                myForm.Controls.Find("myTinNoTextBox", true)[0].Text = "123-456";

                // Each terms field the screen offers gets its own value.
                NumericUpDown[] myTermsFields = myForm.Controls.OfType<NumericUpDown>().Where(c => c.Name.Contains("Terms")).ToArray();
                // Distinct values (30, 45, 60 for three fields) make a swap between two terms
                // fields fail the check.
                for (int i = 0; i < myTermsFields.Length; i++) myTermsFields[i].Value = 30 + 15 * i;
                ((Button)myForm.Controls.Find("mySaveButton", true)[0]).PerformClick();

                ((Button)myForm.Controls.Find("myNewButton", true)[0]).PerformClick();
                // After New clears the screen, searching by the unique code should list just the
                // saved customer.
                myForm.Controls.Find("mySearchCodeTextBox", true)[0].Text = myCode;
                ((Button)myForm.Controls.Find("mySearchButton", true)[0]).PerformClick();
                DataGridView myList = (DataGridView)myForm.Controls.Find("myListDataGridView", true)[0];
                // The assertions below expect that selecting the first row loads that customer
                // back into the fields.
                myList.Rows[0].Selected = true;

                Assert.Equal(myCode, myForm.Controls.Find("myCodeTextBox", true)[0].Text);
                for (int i = 0; i < myTermsFields.Length; i++) Assert.Equal(30 + 15 * i, myTermsFields[i].Value);
                // The customer id comes from the row's bound entity, then the stored copy is
                // deleted to clean up.
                CustomerManager.Delete(CustomerManager.GetItem(((Customer)myList.Rows[0].DataBoundItem).mId));
            }
        }

        [Fact]
        public void CustomerWithASalesDocumentIsNotDeleted()
        {
            Customer myCustomer = NewCustomer();
            int myId = CustomerManager.Save(myCustomer);
            // The invoice links the customer to a sales document; any message box its save shows
            // is closed, and their number is not checked.
            Database.ClosingMessages(() => SalesInvoiceManager.Save(new SalesInvoice { mCustomerId = myId }));

            // CustomerManager.Delete tells the user why in a message box; close it as the user would.
            int myResult = -1;
            // Starting at -1 tells a Delete that never ran apart from one that returned 0; exactly
            // one message box is expected.
            Assert.Equal(1, Database.ClosingMessages(() => myResult = CustomerManager.Delete(myCustomer)));

            // A result of 0 instead of the id means the customer was not deleted, and GetItem
            // still finds it.
            Assert.Equal(0, myResult);
            Assert.NotNull(CustomerManager.GetItem(myId));
        }
    }
}
