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
        private static Customer NewCustomer()
        {
            string myCode = Database.NewCode();
            return new Customer { mCode = myCode, mName = "Customer " + myCode, mTinNo = "123-456", mUserId = 3 };
        }

        private static CustomerAddressesDetailCollection AddressesOf(int customerId)
        {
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
            int myId = CustomerManager.Save(myCustomer);
            Assert.Equal("Customer " + myCustomer.mCode, CustomerManager.GetItem(myId).mName);
            Assert.Equal(1, CustomerManager.SelectCountForGetList(new CustomerCriteria { mCode = myCustomer.mCode }));

            CustomerAddressesDetailCollection myAddresses = AddressesOf(myId);
            Assert.Equal(2, myAddresses.Count);
            CustomerAddressesDetail myWarehouse = myAddresses.Find(a => a.mName == "Warehouse");
            myAddresses.Remove(myWarehouse);
            myCustomer.mCustomerAddressesDetailCollection = myAddresses;
            myCustomer.mDeletedCustomerAddressesDetailCollection = new CustomerAddressesDetailCollection { myWarehouse };
            CustomerManager.Save(myCustomer);

            Assert.Equal("Makati", Assert.Single(AddressesOf(myId)).mCity);
            Assert.Equal(myId, CustomerManager.Delete(myCustomer));
            Assert.Null(CustomerManager.GetItem(myId));
        }

        [Fact]
        public void CustomerWithASalesDocumentIsNotDeleted()
        {
            Customer myCustomer = NewCustomer();
            int myId = CustomerManager.Save(myCustomer);
            Database.ClosingMessages(() => SalesInvoiceManager.Save(new SalesInvoice { mCustomerId = myId }));

            // CustomerManager.Delete tells the user why in a message box; close it as the user would.
            int myResult = -1;
            Assert.Equal(1, Database.ClosingMessages(() => myResult = CustomerManager.Delete(myCustomer)));

            Assert.Equal(0, myResult);
            Assert.NotNull(CustomerManager.GetItem(myId));
        }
    }
}
